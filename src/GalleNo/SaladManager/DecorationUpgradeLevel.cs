/*
 * Four decoration upgrade levels, numbered from zero: Level1 is 0 and Level4 is 3.
 */
namespace GalleNo.SaladManager
{
	public enum DecorationUpgradeLevel
	{
		Level1 = 0,
		Level2,
		Level3,
		Level4,
	}
}
