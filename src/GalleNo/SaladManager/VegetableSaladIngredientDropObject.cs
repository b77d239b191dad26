namespace GalleNo.SaladManager
{
	using UnityEngine;

	public class VegetableSaladIngredientDropObject : DragAndDropObjectBase
	{
		public VegetableSaladIngredient Ingredient;

		public override void SetSortingLayer( string layerName )
		{
			GetComponent<SpriteRenderer>().sortingLayerName = layerName ?? BaseOrder.SortingLayerFoodSprites;
		}
	}
}
