/*
 * Names granularity kinds whose first two values are swapped compared with EquipmentProgressKind:
 * Portion is 0 here, but Price is 0 there.
 */
namespace GalleNo.SaladManager
{
	public enum EquipmentItemGranularityType
	{
		Portion,
		Price,
		Speedup,
	}
}
