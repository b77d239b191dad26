/*
 * Keeps a static table of which ingredients the player may use, derived from equipment levels in
 * BMUserCareer. A mapping built at class load ties each BMIngredient to the BMEquipmentParam
 * equipment that supplies it. UpdateAvailable walks that mapping to set availability, and the
 * price methods read through it to the equipment's price. Reset clears every flag, so
 * UpdateAvailable must run again afterwards.
 */
using UnityEngine;

using GalleNo.BreakfastManager;

namespace GalleNo.BreakfastManager
{
	public class BMIngredients : MonoBehaviour
	{

		/// <summary>
		/// One flag per BMIngredient value, all false until set.
		/// </summary>
		static bool[] available = new bool[(int)BMIngredient.MaxIngredient];

		private static int[] equipmentType = CreateEquipmentType();

		private static int[] CreateEquipmentType()
		{
			int[] type = new int[(int)BMIngredient.MaxIngredient];

			//set Uninitialized
			for(int i = 0; i < type.Length; i++) {
				// -1 marks an ingredient with no supplying equipment. UpdateAvailable skips these
				// entries, and the price methods must not be given them, because -1 is not a valid
				// equipment index.
				type[i] = -1;
			}

			type[(int)BMIngredient.MilkGlass] 			= (int)BMEquipmentParam.EquipmentId.DrinkYoghurt;
			type[(int)BMIngredient.CoffeeCup] 			= (int)BMEquipmentParam.EquipmentId.DrinkCoffee;
			type[(int)BMIngredient.JuiceGlass] 			= (int)BMEquipmentParam.EquipmentId.DrinkJuice;
			type[(int)BMIngredient.TeaCup] 				= (int)BMEquipmentParam.EquipmentId.DrinkTea;
			type[(int)BMIngredient.FriedEgg] 			= (int)BMEquipmentParam.EquipmentId.FriedEgg;
			type[(int)BMIngredient.Pancake] 			= (int)BMEquipmentParam.EquipmentId.FriedPancake;
			type[(int)BMIngredient.FriedSausage] 		= (int)BMEquipmentParam.EquipmentId.FriedSausage;
			type[(int)BMIngredient.ButterBread] 		= (int)BMEquipmentParam.EquipmentId.AddonButter;
			type[(int)BMIngredient.PowderedSugarBread] 	= (int)BMEquipmentParam.EquipmentId.AddonPowderedSugar;
			type[(int)BMIngredient.JamBread] 			= (int)BMEquipmentParam.EquipmentId.AddonJam;
			type[(int)BMIngredient.CottageCheeseBread] 	= (int)BMEquipmentParam.EquipmentId.AddonCottageCheese;
			type[(int)BMIngredient.FruitBread] 			= (int)BMEquipmentParam.EquipmentId.AddonFruits;
			type[(int)BMIngredient.TomatoBread] 		= (int)BMEquipmentParam.EquipmentId.AddonTomato;
			type[(int)BMIngredient.HamBread] 			= (int)BMEquipmentParam.EquipmentId.AddonHam;
			type[(int)BMIngredient.CheeseBread] 		= (int)BMEquipmentParam.EquipmentId.AddonCheese;
			type[(int)BMIngredient.LettuceBread] 		= (int)BMEquipmentParam.EquipmentId.AddonLettuce;

			type[(int)BMIngredient.SandwichBottomSide] 	= (int)BMEquipmentParam.EquipmentId.BreadSandwich;
			type[(int)BMIngredient.ToastBottomSide] 	= (int)BMEquipmentParam.EquipmentId.BreadToast;

			type[(int)BMIngredient.Plate1] 				= (int)BMEquipmentParam.EquipmentId.DevicePlate;

			type[(int)BMIngredient.Toaster1]			= (int)BMEquipmentParam.EquipmentId.DeviceToaster;

			type[(int)BMIngredient.FryingPan1]			= (int)BMEquipmentParam.EquipmentId.DeviceFryingPan;
			type[(int)BMIngredient.GiftCookie]			= (int)BMEquipmentParam.EquipmentId.GiftCookie;

			return type;
		}

		public static void Init()
		{
		}

		public static float GetCurrentPrice(BMIngredient type)
		{
			// Finds the equipment that supplies this ingredient and returns its parameterless
			// GetPrice; GetPrice below passes an id instead.
			return BMUserCareer.equipment[equipmentType[(int)type]].GetPrice();
		}

		public static float GetPrice(BMIngredient type, int id)
		{
			return BMUserCareer.equipment[equipmentType[(int)type]].GetPrice(id);
		}

		public static void UpdateAvailable()
		{
			for(int i = 0; i < equipmentType.Length; i++) {
				if(equipmentType[i] >= 0) {
					int currentLevel = BMUserCareer.equipment[equipmentType[i]].GetCurrentLevel();
					int unlockLevel = BMUserCareer.equipment[equipmentType[i]].GetUnlockLevel();

					// An ingredient is available when its equipment has a level of 0 or more and
					// unlocks at or below the career level. E.g. unlock level 3 with career level
					// 2 gives false.
					if(currentLevel >= 0 && unlockLevel <= BMUserCareer.currentLevel) {
						SetAvailable(i, true);
					} else {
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
		/// This int overload lets UpdateAvailable pass its loop index directly.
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
			for(int i = 0; i < available.Length; i++) { 
				available[i] = false;	
			}
		}
	}
}
