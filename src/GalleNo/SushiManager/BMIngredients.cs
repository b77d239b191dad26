/*
 * Keeps, for each sushi ingredient, a static availability flag and the index of its equipment
 * entry in BMUserCareer.equipment, through which prices and unlock state are read. UpdateAvailable
 * recomputes the flags from the career's equipment levels and current level, and Reset clears them
 * all.
 */
using UnityEngine;

namespace GalleNo.SushiManager
{
	public class BMIngredients : MonoBehaviour
	{	
		private static bool[] available = new bool[ (int) BMIngredient.Count];
		public static int[] equipmentType = CreateEquipmentType();
		
		private static int[] CreateEquipmentType()
		{
			int[] ingredients = new int[ (int)BMIngredient.Count];
			for (int i=0; i < ingredients.Length; i++)
			{
				// A slot stays -1 only for a value added to BMIngredient without a line below; all
				// 21 current ingredients are mapped.
				ingredients[i] = -1;
			}
			
			ingredients[(int)BMIngredient.Rice] = BMEquipmentParam.eRice;
			ingredients[(int)BMIngredient.GreenTea] = BMEquipmentParam.eGreenTea;
			ingredients[(int)BMIngredient.WhiteTea] = BMEquipmentParam.eWhiteTea;
			ingredients[(int)BMIngredient.Candies] = BMEquipmentParam.eCandies;
			ingredients[(int)BMIngredient.Salmon] = BMEquipmentParam.eSalmon;
			ingredients[(int)BMIngredient.Shrimp] = BMEquipmentParam.eShrimp;
			ingredients[(int)BMIngredient.Caviar] = BMEquipmentParam.eCaviar;
			ingredients[(int)BMIngredient.NoriSeaweed] = BMEquipmentParam.eNoriSeaweed;
			ingredients[(int)BMIngredient.NoriRibbon] = BMEquipmentParam.eNoriRibbon;
			ingredients[(int)BMIngredient.Cucumber] = BMEquipmentParam.eCucumber;
			ingredients[(int)BMIngredient.Crab] = BMEquipmentParam.eCrab;
			ingredients[(int)BMIngredient.Pancake] = BMEquipmentParam.ePancake;
			ingredients[(int)BMIngredient.Avocado] = BMEquipmentParam.eAvocado;
			ingredients[(int)BMIngredient.Tuna] = BMEquipmentParam.eTuna;
			ingredients[(int)BMIngredient.Lettuce] = BMEquipmentParam.eLettuce;
			ingredients[(int)BMIngredient.Eel] = BMEquipmentParam.eEel;
			ingredients[(int)BMIngredient.Squid] = BMEquipmentParam.eSquid;
			ingredients[(int)BMIngredient.MushroomMun] = BMEquipmentParam.eMushroomMun;
			ingredients[(int)BMIngredient.Carrot] = BMEquipmentParam.eCarrot;
			ingredients[(int)BMIngredient.GourdPickled] = BMEquipmentParam.eGourdPickled;
			ingredients[(int)BMIngredient.Artichokes] = BMEquipmentParam.eArtichokes;
			
			return ingredients;
		}
		
		public static void Init()
		{
			
		}
		
		public static float GetCurrentPrice(BMIngredient type)
		{
			// No check for -1: the ingredient must be mapped, and Count or an unmapped type throws
			// when indexing.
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
				// Unmapped ingredients keep their previous flag.
				if (equipmentType[i] >= 0)
				{
					int level = BMUserCareer.equipment[equipmentType[i]].GetCurrentLevel();
					int unlockLevel = BMUserCareer.equipment[equipmentType[i]].GetUnlockLevel(); 					
					// Both conditions must hold. An ingredient unlocking at level 3 stays
					// unavailable at currentLevel 2 even with a level of 0 or more, and a negative
					// level keeps it unavailable at any current level.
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
		/// Takes the raw index that UpdateAvailable loops with; it is not range checked.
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
		
		/// <summary>
		/// Sets every flag false, mapped or not, so UpdateAvailable must run again to restore them.
		/// </summary>
		public static void Reset()
		{
			for (int i=0; i < available.Length; i++)
			{
				available[i] = false;
			}
		}
	}
}
