/*
 * The kinds a sushi store place can be, five in all.
 */
namespace GalleNo.SushiManager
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
