/*
 * Enumerates five store kinds for the pizza game, from Creator (0) to Money (4).
 */
namespace GalleNo.PizzaManager
{
	public enum PMStoreType
	{
		Creator,
		Plate,
		Trash,
		Customer,
		Money
	}
}
