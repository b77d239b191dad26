/*
 * Describes a fruit salad ingredient with one sprite for each of three levels.
 */
using System;

namespace GalleNo.SaladManager
{
	using UnityEngine;
	
	public class FruitSaladIngredientDescriptor : IngredientDescriptorBase
	{
		public FruitSaladIngredient Ingredient;
		public Sprite SpriteLevel1;
		public Sprite SpriteLevel2;
		public Sprite SpriteLevel3;

		/// <summary>
		/// Counts every value declared in FruitSaladIngredient.
		/// </summary>
		internal static readonly int MaxIngredientsCount = Enum.GetValues( typeof ( FruitSaladIngredient ) ).Length;

		/// <summary>
		/// level is zero-based, and anything outside 0 to 2 returns null.
		/// </summary>
		public Sprite GetSpriteForLevel( int level )
		{
			switch ( level )
			{
				case 0:
					return SpriteLevel1;
				case 1:
					return SpriteLevel2;
				case 2:
					return SpriteLevel3;
				default:
					return null;
			}
		}
	}
}
