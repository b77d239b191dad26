/*
 * Names three kinds of equipment progress, numbered 0 (Price) to 2 (Speedup).
 */
namespace GalleNo.BreakfastManager.Share
{
	public enum EquipmentProgressKind
	{
		Price,
		Portions,
		Speedup
	}
}
