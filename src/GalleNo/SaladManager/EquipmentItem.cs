/*
 * Packs every equipment item into one int: a type bit from 0x100 to 0x1000 marks the ingredient
 * family, and the low bits give the value within that family. Creators use small numbers with no
 * type bit, so masking with BIT_TypeMask tells creators apart from ingredients and one family
 * apart from another.
 */
namespace GalleNo.SaladManager
{
	/// <summary>
	/// An equipment item: a creator (index + 1, no type bit) or an ingredient (its type bit | its ingredient value).
	/// </summary>
	[System.Flags]
	public enum EquipmentItem
	{
		None = 0,

		BIT_VegetableSaladBaseIngredientBit = 0x100,
		BIT_VegetableSaladIngredientBit = 0x200,
		BIT_FruitSaladIngredient = 0x400,
		BIT_FruitSaladToppingIngredientBit = 0x800,
		BIT_YoghurtIngredientBit = 0x1000,
		/// <summary>
		/// BIT_TypeMask is 0x1F00, the union of the five family bits; ANDing it with a creator or
		/// with None gives 0.
		/// </summary>
		BIT_TypeMask = BIT_VegetableSaladBaseIngredientBit | BIT_VegetableSaladIngredientBit | BIT_FruitSaladIngredient | BIT_FruitSaladToppingIngredientBit | BIT_YoghurtIngredientBit,
		BIT_IndexMask = 0,

		/// <summary>
		/// Creators take 1 and 2, which stay below 0x100; CREATOR_VegetableSalads (1) matches the
		/// low bits of VBI_Lettuce (0x101) but never its whole value.
		/// </summary>
		CREATOR_VegetableSalads = 1,
		CREATOR_YoghurtMachine = 2,

		/// <summary>
		/// Values within a family start at 1; for example, Lettuce is 0x100 | 1 = 0x101 = 257.
		/// </summary>
		VBI_Lettuce = BIT_VegetableSaladBaseIngredientBit | 1,
		VBI_Spinach = BIT_VegetableSaladBaseIngredientBit | 2,
		VBI_Arugula = BIT_VegetableSaladBaseIngredientBit | 3,

		VI_Tomato = BIT_VegetableSaladIngredientBit | 1,
		VI_Cucumber = BIT_VegetableSaladIngredientBit | 2,
		VI_Pepper = BIT_VegetableSaladIngredientBit | 3,
		VI_Onion = BIT_VegetableSaladIngredientBit | 4,
		VI_Olives = BIT_VegetableSaladIngredientBit | 5,
		VI_Corn = BIT_VegetableSaladIngredientBit | 6,
		VI_Radish = BIT_VegetableSaladIngredientBit | 7,
		VI_Carrot = BIT_VegetableSaladIngredientBit | 8,

		/// <summary>
		/// The low bits follow FruitSaladIngredient: Kiwi is 1 there, and FI_Kiwi is 0x400 | 1 =
		/// 0x401.
		/// </summary>
		FI_Kiwi = BIT_FruitSaladIngredient | 1,
		FI_Strawberries = BIT_FruitSaladIngredient | 2,
		FI_Banana = BIT_FruitSaladIngredient | 3,
		FI_Orange = BIT_FruitSaladIngredient | 4,

		/// <summary>
		/// The low bits follow FruitSaladToppingIngredient, where Cream is 1 and Chocolate is 2.
		/// </summary>
		FIT_Cream = BIT_FruitSaladToppingIngredientBit | 1,
		FIT_Chocolate = BIT_FruitSaladToppingIngredientBit | 2,

		YI_Vanilla = BIT_YoghurtIngredientBit | 1,
		YI_Strawberry = BIT_YoghurtIngredientBit | 2,
		YI_Chocolate = BIT_YoghurtIngredientBit | 3,
	}
}
