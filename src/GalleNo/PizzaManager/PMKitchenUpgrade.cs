/*
 * Declares the pizza game's kitchen upgrade as a BMKitchenUpgrade that adds or overrides nothing.
 */
namespace GalleNo.PizzaManager
{
	public class PMKitchenUpgrade : BMKitchenUpgrade
	{
	}
}
