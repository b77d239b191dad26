/*
 * Holds a static availability flag for every ingredient and a static table from each BMIngredient
 * to its index in BMUserCareer.equipment. Prices are read through that table from the equipment's
 * current or given level. UpdateAvailable recomputes the flags from each equipment's current level
 * and unlock level against the career's current level, and Reset clears them all. Both arrays are
 * sized by BMIngredient.Count, so every method indexes them by the enum's integer value.
 */
using UnityEngine;
using GalleNo.BurgerManager;

namespace GalleNo.BurgerManager
{
	public class BMIngredients : MonoBehaviour
	{	
		/// <summary>
		/// Every flag is false until UpdateAvailable or SetAvailable sets it.
		/// </summary>
		private static bool[] available = new bool[ (int) BMIngredient.Count];
		/// <summary>
		/// Built once when the class is first used. Any ingredient not assigned below keeps -1.
		/// </summary>
		private static int[] equipmentType = CreateEquipmentType();
		
		private static int[] CreateEquipmentType()
		{
			int[] ingredients = new int[ (int)BMIngredient.Count];
			for (int i=0; i < ingredients.Length; i++)
			{
				// -1 marks an ingredient with no equipment entry. UpdateAvailable skips those.
				ingredients[i] = -1;
			}
			
			ingredients[(int)BMIngredient.Cake1] = BMEquipmentParam.eCake1;
			ingredients[(int)BMIngredient.Cake2] = BMEquipmentParam.eCake2;
			ingredients[(int)BMIngredient.Ketchup] = BMEquipmentParam.eKetchup;
			ingredients[(int)BMIngredient.Cheese] = BMEquipmentParam.eCheese;
			ingredients[(int)BMIngredient.Salami] = BMEquipmentParam.eSalami;
			ingredients[(int)BMIngredient.Сhampignone] = BMEquipmentParam.eChampignone;
			ingredients[(int)BMIngredient.Shrimps] = BMEquipmentParam.eShrimps;
			ingredients[(int)BMIngredient.Bacon] = BMEquipmentParam.eBacon;
			ingredients[(int)BMIngredient.Olives] = BMEquipmentParam.eOlives;
			ingredients[(int)BMIngredient.Mozarella] = BMEquipmentParam.eMozarella;
			ingredients[(int)BMIngredient.Tomatoes] = BMEquipmentParam.eTomatoes;
			ingredients[(int)BMIngredient.Onion] = BMEquipmentParam.eOnion;
			ingredients[(int)BMIngredient.Pepper] = BMEquipmentParam.ePepper;
			ingredients[(int)BMIngredient.Spinach] = BMEquipmentParam.eSpinach;
			ingredients[(int)BMIngredient.Juice] = BMEquipmentParam.eJuice;
			ingredients[(int)BMIngredient.OnionRings] = BMEquipmentParam.eOnionRings;
			ingredients[(int)BMIngredient.Fries] = BMEquipmentParam.eFries;
			ingredients[(int)BMIngredient.HotWings] = BMEquipmentParam.eHotWings;
			ingredients[(int)BMIngredient.Nuggets] = BMEquipmentParam.eNuggets;
			ingredients[(int)BMIngredient.IceCreamVanilla] = BMEquipmentParam.eIceCreamVanilla;
			ingredients[(int)BMIngredient.IceCreamChocolate] = BMEquipmentParam.eIceCreamChocolate;
			ingredients[(int)BMIngredient.IceCreamIcingCaramel] = BMEquipmentParam.eIceCreamIcingCaramel;
			ingredients[(int)BMIngredient.IceCreamIcingCacao] = BMEquipmentParam.eIceCreamIcingCacao;
			ingredients[(int)BMIngredient.IceCreamIcingStrawberry] = BMEquipmentParam.eIceCreamIcingStrawberry;
			ingredients[(int)BMIngredient.IceCreamToppingChestnut] = BMEquipmentParam.eIceCreamToppingChestnut;
			ingredients[(int)BMIngredient.IceCreamToppingDarkChocolate] = BMEquipmentParam.eIceCreamToppingDarkChocolate;
			ingredients[(int)BMIngredient.IceCreamToppingWhiteChocolate] = BMEquipmentParam.eIceCreamToppingWhiteChocolate;
			ingredients[(int)BMIngredient.Cola] = BMEquipmentParam.eCola;
			ingredients[(int)BMIngredient.Roll] = BMEquipmentParam.eRoll;
			ingredients[(int)BMIngredient.BaconForBurger] = BMEquipmentParam.eBaconForBurger;
			ingredients[(int)BMIngredient.Beef] = BMEquipmentParam.eBeef;
			ingredients[(int)BMIngredient.Poultry] = BMEquipmentParam.ePoultry;
			ingredients[(int)BMIngredient.TomatoesForBurger] = BMEquipmentParam.eTomatoesForBurger;
			ingredients[(int)BMIngredient.Salad] = BMEquipmentParam.eSalad;
			ingredients[(int)BMIngredient.CheeseForBurger] = BMEquipmentParam.eCheeseForBurger;
			ingredients[(int)BMIngredient.OnionForBurger] = BMEquipmentParam.eOnionForBurger;
			
			return ingredients;
		}
		
		public static void Init()
		{
			
		}
		
		public static float GetCurrentPrice(BMIngredient type)
		{
			// Looks up the ingredient's equipment entry and returns its price at the equipment's
			// current level. GetPrice below asks for a given level id.
			return BMUserCareer.equipment[equipmentType[(int)type]].GetPrice();
		}
		
		public static float GetPrice(BMIngredient type, int id)
		{
			return BMUserCareer.equipment[equipmentType[(int)type]].GetPrice(id);
 		}
		
		
		public static void UpdateAvailable()
		{
			for (int i=0; i < equipmentType.Length; i++)
			{
				// Ingredients mapped to -1 are left with whatever flag they already had.
				if (equipmentType[i] >= 0)
				{
					int level = BMUserCareer.equipment[equipmentType[i]].GetCurrentLevel();
					int unlockLevel = BMUserCareer.equipment[equipmentType[i]].GetUnlockLevel(); 					
					// Needs both a non-negative equipment level and an unlock level reached. E.g.
					// level 0 with unlock level 3 at career level 5 is available. A negative
					// level, or unlock level 6 at career level 5, is not.
					if (level >= 0 && unlockLevel <= BMUserCareer.currentLevel)
					{
						SetAvailable(i, true);
					}
					else
					{
						SetAvailable(i, false);
					}
				}
			}
		}
		
		public static void SetAvailable(BMIngredient type, bool value)
		{
			available[(int)type] = value;
		}
		
		/// <summary>
		/// Integer overload of the same array, used by UpdateAvailable's index loop.
		/// </summary>
		public static void SetAvailable(int type, bool value)
		{
			available[type] = value;
		}
		
		public static bool IsAvailable(BMIngredient type)
		{
			return available[(int)type];
		}
		
		public static bool IsAvailable(int type)
		{
			return available[type];
		}
		
		public static void Reset()
		{
			// Clears every flag, including those UpdateAvailable never touches.
			for (int i=0; i < available.Length; i++)
			{
				available[i] = false;
			}
		}
	}
}
