/*
 * Builds the draggable sprite that a fruit becomes when taken from its construction site, tagged
 * with that fruit.
 */
namespace GalleNo.SaladManager
{
	using UnityEngine;

	public class FruitSaladIngredientDropObject : DragAndDropObjectBase
	{
		public FruitSaladIngredient Ingredient;

		public static GameObject Create( FruitSaladIngredientConstructionSite site )
		{
			var dropObject = new GameObject( "FruitSaladIngredient_" + site.Ingredient );
			// The object is made inactive before components are added, so their Awake does not run
			// until it is activated.
			dropObject.SetActive( false );
			var spriteRenderer = dropObject.AddComponent<SpriteRenderer>();
			// The site's Ingredient must not be None, because GetDescriptor returns null for None
			// and the next line reads DefaultSprite.
			var descriptor = FruitSaladIngredientManager.Instance.GetDescriptor( site.Ingredient );
			spriteRenderer.sprite = descriptor.DefaultSprite;
			spriteRenderer.sortingOrder = IngredientConstructionSite.SortingLayer_FoodLayerLevel_FloatingIngredients;
			dropObject.AddComponent<FruitSaladIngredientDropObject>().Ingredient = site.Ingredient;
			dropObject.transform.parent = site.transform;
			return dropObject;
		}

		public override void SetSortingLayer( string layerName )
		{
			// Passing null puts the sprite back on the food-sprite layer.
			GetComponent<SpriteRenderer>().sortingLayerName = layerName ?? BaseOrder.SortingLayerFoodSprites;
		}
	}
}
