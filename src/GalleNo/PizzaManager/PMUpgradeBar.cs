/*
 * Declares the pizza game's upgrade bar as a BMUpgradeBar that adds or overrides nothing.
 */
namespace GalleNo.PizzaManager
{
	public class PMUpgradeBar : BMUpgradeBar
	{
	}
}
