/*
 * Builds a hidden sprite object for a salad topping construction site, tagged with the topping for
 * the drag-and-drop code to move, and lets that code pick its sorting layer.
 */
namespace GalleNo.SaladManager
{
	using UnityEngine;

	public class VegetableSaladIngredientDropObject : DragAndDropObjectBase
	{
		public VegetableSaladIngredient Ingredient;

		/// <summary>
		/// Called from the site's Start. The site's Ingredient must not be None, because
		/// GetDescriptor returns null for it and DefaultSprite would then be read from null.
		/// </summary>
		public static GameObject Create( VegetableSaladIngredientConstructionSite site )
		{
			var dropObject = new GameObject( "VegetableSaladIngredient_" + site.Ingredient );
			// Created inactive, so it stays hidden until something activates it.
			dropObject.SetActive( false );
			var spriteRenderer = dropObject.AddComponent<SpriteRenderer>();
			spriteRenderer.sprite = VegetableSaladIngredientManager.Instance.GetDescriptor( site.Ingredient ).DefaultSprite;
			spriteRenderer.sortingOrder = IngredientConstructionSite.SortingLayer_FoodLayerLevel_FloatingIngredients;
			dropObject.AddComponent<VegetableSaladIngredientDropObject>().Ingredient = site.Ingredient;
			dropObject.transform.parent = site.transform;
			return dropObject;
		}

		public override void SetSortingLayer( string layerName )
		{
			// Null picks the shared food sprites layer.
			GetComponent<SpriteRenderer>().sortingLayerName = layerName ?? BaseOrder.SortingLayerFoodSprites;
		}
	}
}
