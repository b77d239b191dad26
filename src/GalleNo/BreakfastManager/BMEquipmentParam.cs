/*
 * Stores per-level price and portion values for one piece of breakfast equipment, alongside static
 * XML name, icon and text-key tables with one entry per EquipmentId before Max, in enum order.
 * Unlocking a level also makes it the current level, so the parameterless price and portion
 * getters follow upgrades.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
	/// <summary>
	/// BM equipment parameters.
	/// </summary>

	public class BMEquipmentParam : BMUpgradeParam
	{
		/// <summary>
		/// Max gives the number of equipment kinds and has no entry in the tables.
		/// </summary>
		public enum EquipmentId
		{
			DrinkYoghurt, DrinkCoffee, DrinkJuice, DrinkTea,
			FriedEgg, FriedPancake, FriedSausage,
			BreadSandwich, BreadToast,
			AddonButter, AddonPowderedSugar, AddonJam, AddonCottageCheese, AddonFruits, AddonTomato, AddonHam, AddonCheese, AddonLettuce,
			BurntFriedEgg, BurntFriedPancake, BurntFriedSausage, BurntBreadToast,
			GiftCookie, DevicePlate, DeviceToaster, DeviceFryingPan, Max
		};

		public static string[] nameXML = new string[] {
			"EquipmentDrinkYoghurt", "EquipmentDrinkCoffee", "EquipmentDrinkJuice", "EquipmentDrinkTea",
			"EquipmentFriedEgg", "EquipmentFriedPancake", "EquipmentFriedSausage",
			"EquipmentBreadSandwich", "EquipmentBreadToast",
			"EquipmentAddonButter",	"EquipmentAddonPowderedSugar", "EquipmentAddonJam", "EquipmentAddonCottageCheese",
			"EquipmentAddonFruits", "EquipmentAddonTomato", "EquipmentAddonHam", "EquipmentAddonCheese", "EquipmentAddonLettuce",
			"EquipmentBurntFriedEgg", "EquipmentBurntFriedPancake", "EquipmentBurntFriedSausage", "EquipmentBurntBreadToast",
			"EquipmentGiftCookie", "EquipmentDevicePlate", "EquipmentDeviceToaster", "EquipmentDeviceFryingPan" };

		public static string[] iconName = new string[] {
			"icon_drink_yoghurt", "icon_drink_coffee", "icon_drink_juice", "icon_drink_tea",
			"icon_fried_egg", "icon_fried_pancake", "icon_fried_sausage",
			"icon_bread_sandwich", "icon_bread_toast",
			"icon_addon_butter",	"icon_addon_powdered_sugar", "icon_addon_jam", "icon_addon_cottage_cheese",
			"icon_addon_fruits", "icon_addon_tomato", "icon_addon_ham", "icon_addon_cheese", "icon_addon_lettuce",
			"icon_burnt_fried_egg", "icon_burnt_fried_pancake", "icon_burnt_fried_sausage", "icon_burnt_bread_toast",
			"icon_gift_cookie", "icon_device_plate", "icon_device_toaster", "icon_device_frying_pan" };

		public static string[] name = new string[] {
			"TID_DRINK_YOGHURT", "TID_DRINK_COFFEE", "TID_DRINK_JUICE", "TID_DRINK_TEA",
			"TID_FRIED_EGG", "TID_FRIED_PANCAKE", "TID_FRIED_SAUSAGE",
			"TID_BREAD_SANDWICH", "TID_BREAD_TOAST",
			"TID_ADDON_BUTTER",	"TID_ADDON_POWDERED_SUGAR", "TID_ADDON_JAM", "TID_ADDON_COTTAGE_CHEESE",
			"TID_ADDON_FRUITS", "TID_ADDON_TOMATO", "TID_ADDON_HAM", "TID_ADDON_CHEESE", "TID_ADDON_LETTUCE",
			"TID_BURNT_FRIED_EGG", "TID_BURNT_FRIED_PANCAKE", "TID_BURNT_FRIED_SAUSAGE", "TID_BURNT_BREAD_TOAST",
			"TID_GIFT_COOKIE", "TID_DEVICE_PLATE", "TID_DEVICE_TOASTER", "TID_DEVICE_FRYING_PAN" };

		internal int maxUnlockLevel;

		/// <summary>
		/// Kept apart from the level arrays and only written and read through its accessors.
		/// </summary>
		int unlockLevel;
		float[] price;
		float[] portions;

		public BMEquipmentParam() : base(5)
		{
			price = new float[count];
			portions = new float[count];
	    }

		//This is for update food price when player upgrades this dish
		public override void Unlock(int id)
		{
			// Base unlock runs before the level switch, so the new level is already unlocked when
			// it becomes current.
			base.Unlock(id);
			SetCurrentLevel(id);
		}

		public void SetUnlockLevel(int level)
		{
			unlockLevel = level;
		}
		public int GetUnlockLevel()
		{
			return unlockLevel;
		}
		/// <summary>
		/// Out-of-range ids clamp to the nearest level, so with five levels id -1 reads level 0 and
		/// id 9 reads level 4.
		/// </summary>
		public float GetPrice(int id)
		{
			return price[Mathf.Clamp(id, 0, price.Length - 1)];
		}

		/// <summary>
		/// Returns 0 while no level is current, i.e. currentLevel is negative.
		/// </summary>
		public float GetPrice()
		{
			if (currentLevel >= 0)
			{
				return price[currentLevel];
			}
			return 0;
		}
		public void SetPrice(int id, float price)
		{
			this.price[id] = price;
		}
		/// <summary>
		/// Unlike GetPrice(int), the id is not clamped here.
		/// </summary>
		public float GetPortions(int id)
		{
			return portions[id];
		}
		public float GetPortions()
		{
			if (currentLevel >= 0)
			{
				return portions[currentLevel];
			}
			return 0;
		}
		public void SetPortions(int id, float portions)
		{
			this.portions[id] = portions;
		}




	}
}
