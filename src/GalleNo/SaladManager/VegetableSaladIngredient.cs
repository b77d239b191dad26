/*
 * Salad toppings. None is zero, and each other value minus one indexes the manager's topping
 * descriptors.
 */
namespace GalleNo.SaladManager
{
	public enum VegetableSaladIngredient
	{
		None = 0,
		Tomato,
		Cucumber,
		Pepper,
		Onion,
		Olives,
		Corn,
		Radish,
		Carrot,
	}
}
