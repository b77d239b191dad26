/*
 * Toppings for a fruit salad; None is 0, so lookups use the value minus one, which puts Cream in
 * slot 0.
 */
namespace GalleNo.SaladManager
{
	public enum FruitSaladToppingIngredient
	{
		None = 0,
		Cream,
		Chocolate,
	}
}
