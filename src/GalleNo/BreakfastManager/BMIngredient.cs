/*
 * Lists the breakfast game's items in one enum; MaxIngredient comes after the last entry, so its
 * value, 22, equals the number of distinct values before it.
 */
namespace GalleNo.BreakfastManager
{
	public enum BMIngredient
	{
		MilkGlass,
		CoffeeCup,
		JuiceGlass,
		TeaCup,
		FriedEgg,
		Pancake,
		/// <summary>
		/// FriedPancake shares Pancake's value 5, so FriedSausage takes 6 and the two pancake names
		/// compare equal.
		/// </summary>
		FriedPancake = Pancake,
		FriedSausage,
		ButterBread,
		PowderedSugarBread,
		JamBread,
		CottageCheeseBread,
		FruitBread,
		TomatoBread,
		HamBread,
		CheeseBread,
		LettuceBread,
		SandwichBottomSide,
		ToastBottomSide,
		Plate1,
		Toaster1,
		FryingPan1,
		GiftCookie,
		MaxIngredient
	}
}
