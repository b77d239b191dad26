/*
 * Lists pizza ingredients from eBase (0) to eJuice (14); the later names are aliases of earlier
 * values.
 */
namespace GalleNo.PizzaManager
{
	public enum PMIngredient
	{
		eBase,
		eThinCake,
		eSauce,
		eCheese,
		eMeat,
		eMushroom,
		eShrimps,
		eCheese2,
		eOlives,
		eMozzarelle,
		eTomatoes,
		eOnion,
		ePepper,
		eArugula,
		eJuice,

		CakeRound = eBase,
		Pastry = eBase,
		CakeSquare = eThinCake,
		Juice = eJuice
	}
}
