/*
 * Builds a hidden sprite object for a salad base construction site, carrying the base's value for
 * the drag-and-drop code to move, and lets that code change its sorting layer.
 */
namespace GalleNo.SaladManager
{
	using UnityEngine;

	public class VegetableSaladBaseIngredientDropObject : DragAndDropObjectBase
	{
		public VegetableSaladBaseIngredient Ingredient;

		/// <summary>
		/// The site's Ingredient must not be None, because GetDescriptor returns null for None and
		/// DefaultSprite is then read from null.
		/// </summary>
		public static GameObject Create( VegetableSaladBaseIngredientConstructionSite site )
		{
			var dropObject = new GameObject( "VegetableSaladBaseIngredient_" + site.Ingredient );
			// Deactivated at once, so the object stays hidden until another script turns it on.
			dropObject.SetActive( false );
			var spriteRenderer = dropObject.AddComponent<SpriteRenderer>();
			spriteRenderer.sprite = VegetableSaladIngredientManager.Instance.GetDescriptor( site.Ingredient ).DefaultSprite;
			spriteRenderer.sortingOrder = IngredientConstructionSite.SortingLayer_FoodLayerLevel_FloatingIngredients;
			dropObject.AddComponent<VegetableSaladBaseIngredientDropObject>().Ingredient = site.Ingredient;
			dropObject.transform.parent = site.transform;
			return dropObject;
		}

		public override void SetSortingLayer( string layerName )
		{
			// A null layer name falls back to the shared food sprites layer.
			GetComponent<SpriteRenderer>().sortingLayerName = layerName ?? BaseOrder.SortingLayerFoodSprites;
		}
	}
}
