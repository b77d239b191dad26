/*
 * Three order kinds, which orders and descriptors check before casting.
 */
namespace GalleNo.SaladManager
{
	public enum OrderType
	{
		VegetableSalad,
		FruitSalad,
		Yoghurt,
	}
}
