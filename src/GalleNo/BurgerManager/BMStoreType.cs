/*
 * Enumerates five store kinds for the burger game, where value 0 is Creator instead of Ingredient.
 */
namespace GalleNo.BurgerManager
{
	public enum BMStoreType
	{
		Creator,
		Plate,
		Trash,
		Customer,
		Money
	}
}
