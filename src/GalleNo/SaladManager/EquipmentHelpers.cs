/*
 * Builds a combined EquipmentItem by ORing a category bit flag with an ingredient's numeric value.
 * EquipmentUpgradeDescriptor and EquipmentUpgradeManager take such values apart again by masking.
 * This only works if ingredient values never use the category or index bits.
 */
namespace GalleNo.SaladManager
{
	using UnityEngine;

	public static class EquipmentHelpers
	{
		public static EquipmentItem FromIngredient( VegetableSaladBaseIngredient ingredient )
		{
			return EquipmentItem.BIT_VegetableSaladBaseIngredientBit | ( EquipmentItem ) ingredient;
		}

		public static EquipmentItem FromIngredient( VegetableSaladIngredient ingredient )
		{
			return EquipmentItem.BIT_VegetableSaladIngredientBit | ( EquipmentItem ) ingredient;
		}

		public static EquipmentItem FromIngredient( FruitSaladIngredient ingredient )
		{
			return EquipmentItem.BIT_FruitSaladIngredient | ( EquipmentItem ) ingredient;
		}

		public static EquipmentItem FromIngredient( FruitSaladToppingIngredient ingredient )
		{
			return EquipmentItem.BIT_FruitSaladToppingIngredientBit | ( EquipmentItem ) ingredient;
		}

		public static EquipmentItem FromIngredient( YoghurtIngredient ingredient )
		{
			return EquipmentItem.BIT_YoghurtIngredientBit | ( EquipmentItem ) ingredient;
		}
	}
}
