/*
 * Builds the draggable sprite of a topping, tagged with that topping, in the same way as the fruit
 * drop object.
 */
namespace GalleNo.SaladManager
{
	using UnityEngine;

	public class FruitSaladToppingIngredientDropObject : DragAndDropObjectBase
	{
		public FruitSaladToppingIngredient Ingredient;

		public static GameObject Create( FruitSaladToppingIngredientConstructionSite site )
		{
			var dropObject = new GameObject( "FruitSaladToppingIngredient_" + site.Ingredient );
			dropObject.SetActive( false );
			var spriteRenderer = dropObject.AddComponent<SpriteRenderer>();
			// A site whose Ingredient is None throws here, because GetDescriptor returns null for
			// None.
			spriteRenderer.sprite = FruitSaladIngredientManager.Instance.GetDescriptor( site.Ingredient ).DefaultSprite;
			spriteRenderer.sortingOrder = IngredientConstructionSite.SortingLayer_FoodLayerLevel_FloatingIngredients;
			dropObject.AddComponent<FruitSaladToppingIngredientDropObject>().Ingredient = site.Ingredient;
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
