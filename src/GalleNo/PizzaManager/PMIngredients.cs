/*
 * Maps each ingredient to the career equipment entry that supplies it and keeps a static
 * availability flag per ingredient. Init must run before the price lookups or UpdateAvailable;
 * until then every slot holds the int default 0 and so points at equipment 0. UpdateAvailable
 * recomputes the flags of mapped ingredients from the career's equipment levels and current level.
 */
using UnityEngine;


namespace GalleNo.PizzaManager
{
	public class PMIngredients : MonoBehaviour 
	{
		/// <summary>
		/// Both arrays are indexed by the PMIngredient value cast to int, so every value used must
		/// be below 18.
		/// </summary>
		private static bool[] available = new bool[18];
		private static int[] equipmentType = new int[18];


		public static void Init()
		{
			for (int i = 0; i < equipmentType.Length; i++)
			{
				// -1 marks ingredients with no equipment. UpdateAvailable skips them and leaves
				// their flag untouched. Price lookups on them would index -1 and throw.
				equipmentType[i] = -1;
			}

			equipmentType[(int)PMIngredient.eBase] = PMEquipmentParam.eCake1;
			equipmentType[(int)PMIngredient.eThinCake] = PMEquipmentParam.eCake2;
			equipmentType[(int)PMIngredient.eSauce] = PMEquipmentParam.eKetchup;
			equipmentType[(int)PMIngredient.eCheese] = PMEquipmentParam.eCheese;
			equipmentType[(int)PMIngredient.eMeat] = PMEquipmentParam.eSalami;
			equipmentType[(int)PMIngredient.eMushroom] = PMEquipmentParam.eChampignone;
			equipmentType[(int)PMIngredient.eShrimps] = PMEquipmentParam.eShrimps;
			equipmentType[(int)PMIngredient.eCheese2] = PMEquipmentParam.eBacon;
			equipmentType[(int)PMIngredient.eOlives] = PMEquipmentParam.eOlives;
			equipmentType[(int)PMIngredient.eMozzarelle] = PMEquipmentParam.eMozarella;
			equipmentType[(int)PMIngredient.eTomatoes] = PMEquipmentParam.eTomatoes;
			equipmentType[(int)PMIngredient.eOnion] = PMEquipmentParam.eOnion;
			equipmentType[(int)PMIngredient.ePepper] = PMEquipmentParam.ePepper;
			equipmentType[(int)PMIngredient.eArugula] = PMEquipmentParam.eSpinach;
			equipmentType[(int)PMIngredient.eJuice] = PMEquipmentParam.eJuice;
		}


		public static float GetCurrentPrice(PMIngredient type)
		{
			return PMUserCareer.equipment[equipmentType[(int)type]].GetPrice();
		}


		public static float GetPrice(PMIngredient type, int id)
		{
			return PMUserCareer.equipment[equipmentType[(int)type]].GetPrice(id);
		}


		public static void UpdateAvailable()
		{
			for (int i = 0; i < equipmentType.Length; i++)
			{
				if (equipmentType[i] >= 0)
				{
					int level = PMUserCareer.equipment[equipmentType[i]].GetCurrentLevel();
					int unlockLevel = PMUserCareer.equipment[equipmentType[i]].GetUnlockLevel();
					// An ingredient is available only when its equipment level is 0 or more and
					// its unlock level is no higher than the career's current level. For example,
					// unlock level 3 at current level 2 gives false.
					if (level >= 0 && unlockLevel <= PMUserCareer.currentLevel)
					{
						PMIngredients.SetAvailable(i, true);
					}
					else
					{
						PMIngredients.SetAvailable(i, false);
					}
				}
			}
		}


		public static void SetAvailable(PMIngredient type, bool value)
		{
			available[(int)type] = value;
		}


		public static void SetAvailable(int type, bool value)
		{
			available[type] = value;
		}


		public static bool IsAvailable(PMIngredient type)
		{
			return available[(int)type];
		}


		public static bool IsAvailable(int type)
		{
			return available[type];
		}


		/// <summary>
		/// Every flag is cleared, including those of unmapped ingredients, which UpdateAvailable
		/// never sets back.
		/// </summary>
		public static void Reset()
		{
			for (int i = 0; i < available.Length; i++)
			{
				available[i] = false;
			}
		}
	}
}
