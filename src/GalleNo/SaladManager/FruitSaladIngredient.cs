/*
 * Fruits for a fruit salad; None is 0, so descriptor lookups use the value minus one.
 */
namespace GalleNo.SaladManager
{
	public enum FruitSaladIngredient
	{
		None = 0,
		Kiwi,
		Strawberries,
		Banana,
		Orange,
	}
}
