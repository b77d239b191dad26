namespace GalleNo.SaladManager
{
	using UnityEngine;

	public class VegetableSaladBaseIngredientDropObject : DragAndDropObjectBase
	{
		public VegetableSaladBaseIngredient Ingredient;

		public override void SetSortingLayer( string layerName )
		{
			GetComponent<SpriteRenderer>().sortingLayerName = layerName ?? BaseOrder.SortingLayerFoodSprites;
		}
	}
}
