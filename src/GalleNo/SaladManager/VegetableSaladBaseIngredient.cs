/*
 * Salad base greens. None is zero and names no base, so each other value minus one indexes the
 * manager's base descriptors.
 */
namespace GalleNo.SaladManager
{
	public enum VegetableSaladBaseIngredient
	{
		None = 0,
		Lettuce,
		Spinach,
		Arugula,
	}
}
