/*
 * Names decoration items, with None (0) meaning no item, followed by Wall (1) through KitchenTable
 * (8).
 */
namespace GalleNo.SaladManager
{
	public enum DecorationItem
	{
		None = 0,
		Wall,
		Floor,
		Ceiling,
		Plant,
		Chair,
		Lamp,
		KitchenCounter,
		KitchenTable,
	}
}
