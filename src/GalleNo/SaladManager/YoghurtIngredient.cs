/*
 * Yoghurt flavours. None, at zero, stands for no flavour.
 */
namespace GalleNo.SaladManager
{
	public enum YoghurtIngredient
	{
		None = 0,
		Vanilla,
		Strawberry,
		Chocolate,
	}
}
