/*
 * Ingredient upgrade levels where 0 means Disabled, so Level1 is 1 and Level4 is 4.
 */
namespace GalleNo.SaladManager
{
	public enum IngredientUpgradeLevel
	{
		Disabled = 0,
		Level1,
		Level2,
		Level3,
		Level4,
	}
}
