namespace GalleNo.SaladManager
{
	public static class MathExtensions
	{
		public static float InterpolateTowards(float from, float to, float time)
		{
			return from + time < to ? from + time : ((from - time > to) ? (from - time) : to);
		}
	}
}
