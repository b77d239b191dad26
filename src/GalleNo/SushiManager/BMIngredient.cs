/*
 * Sushi ingredients numbered from 0. Count, the last value, is not an ingredient; it sizes
 * BMIngredients' per-ingredient arrays.
 */
namespace GalleNo.SushiManager
{
	public enum BMIngredient
	{
		Rice,
		GreenTea,
		WhiteTea,
		Candies,
		Salmon,
		Shrimp,
		Caviar,
		NoriSeaweed,
		NoriRibbon,
		Cucumber,
		Crab,
		Pancake,
		Avocado,
		Tuna,
		Lettuce,
		Eel,
		Squid,
		MushroomMun,
		Carrot,
		GourdPickled,
		Artichokes,
		Count
	}
}
