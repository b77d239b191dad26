/*
 * Enumerates five store kinds for the breakfast game, from Ingredient (0) to Money (4).
 */
namespace GalleNo.BreakfastManager
{
	public enum BMStoreType
	{
		Ingredient,
		Plate,
		Trash,
		Customer,
		Money
	}
}
