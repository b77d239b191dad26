/*
 * Moves a float toward a target by at most the given step, landing exactly on it once within
 * reach.
 */
namespace GalleNo.SaladManager
{
	public static class MathExtensions
	{
		public static float InterpolateTowards(this float from, float to, float time)
		{
			return from + time < to ? from + time : ((from - time > to) ? (from - time) : to);
		}
	}
}
