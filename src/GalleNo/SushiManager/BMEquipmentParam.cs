/*
 * Describes one equipment or ingredient upgrade: a price and a portion count per level, plus an
 * unlock level. The static indices name each equipment kind and line up with nameXML. Unlocking a
 * level also makes it the current level, so GetPrice() and GetPortions() follow unlocks. These two
 * return 0 while currentLevel is negative.
 */
using UnityEngine;

namespace GalleNo.SushiManager 
{
	public class BMEquipmentParam : BMUpgradeParam 
	{
		/// <summary>
		/// Indices matching the order of nameXML, which has one entry for each of the 22 kinds
		/// below eMax.
		/// </summary>
		public static int eSushiRoller = 0;
		public static int eCandies = 1;
		public static int eGreenTea = 2;
		public static int eWhiteTea = 3;
		public static int eRice = 4;
		public static int eSalmon = 5;
		public static int eShrimp = 6;
		public static int eCaviar = 7;
		public static int eNoriSeaweed = 8;
		public static int eNoriRibbon = 9;
		public static int eCucumber = 10;
		public static int eCrab = 11;
		public static int ePancake = 12;
        public static int eAvocado = 13;
        public static int eTuna = 14;
        public static int eLettuce = 15;
        public static int eEel = 16;
        public static int eSquid = 17;
        public static int eMushroomMun = 18;
        public static int eCarrot = 19;
        public static int eGourdPickled = 20;
        public static int eArtichokes = 21;
        public static int eMax = 22;
		
		public static string[] nameXML = { "EquipmentSushiRoller", "EquipmentCandies", "EquipmentGreenTea" , "EquipmentWhiteTea" , "EquipmentRice" , "EquipmentSalmon", "EquipmentShrimp", "EquipmentCaviar", "EquipmentNoriSeaweed", "EquipmentNoriRibbon",
										   "EquipmentCucumber", "EquipmentCrab", "EquipmentPancake" , "EquipmentAvocado", "EquipmentTuna", "EquipmentLettuce", "EquipmentEel", "EquipmentSquid", "EquipmentMushroomMun", "EquipmentCarrot",
                                           "EquipmentGourdPickled", "EquipmentArtichokes" };
		public static string[] iconName = { "crust_1", "crust_2", "souce", "cheese", "mozarella", "tomatoes",
			"champignones", "spinach", "salami", "bacon", "shrimps", "pepper", "onion", "olives", "juice",
			"crust_1", "crust_1", "crust_1" , "crust_1" };
		public static string[] name = {
			"TID_FOOD_1", "TID_FOOD_2", "TID_FOOD_3", "TID_FOOD_4", "TID_FOOD_5", "TID_FOOD_6", "TID_FOOD_7", "TID_FOOD_8",
			"TID_FOOD_9", "TID_FOOD_10", "TID_FOOD_11", "TID_FOOD_12", "TID_FOOD_13", "TID_FOOD_14", "TID_FOOD_15", "TID_FOOD_16",
			"TID_FOOD_17", "TID_FOOD_18", "TID_FOOD_19", "TID_FOOD_20", "TID_FOOD_21", "TID_FOOD_22", "TID_UPGRADE_4", 
			"TID_UPGRADE_1", "TID_UPGRADE_2", "TID_UPGRADE_3", "TID_BURGER_UPGRADE_12", "TID_BURGER_UPGRADE_11", "TID_BURGER_UPGRADE_13",
			"TID_BURGER_UPGRADE_14", "TID_BURGER_UPGRADE_9", "TID_BURGER_UPGRADE_10", "TID_BURGER_UPGRADE_8", "TID_BURGER_UPGRADE_18", "TID_BURGER_UPGRADE_19", "TID_BURGER_UPGRADE_20", "TID_BURGER_UPGRADE_21", "TID_BURGER_UPGRADE_22", "TID_BURGER_UPGRADE_23", "TID_BURGER_UPGRADE_1", "TID_BURGER_UPGRADE_24", "TID_BURGER_UPGRADE_3", "TID_BURGER_UPGRADE_16",
			"TID_BURGER_UPGRADE_15", "TID_BURGER_UPGRADE_17", "TID_BURGER_UPGRADE_4", "TID_BURGER_UPGRADE_5", "TID_BURGER_UPGRADE_6", "TID_BURGER_UPGRADE_25", "TID_BURGER_UPGRADE_7", "TID_BURGER_UPGRADE_2"
		};

		internal int maxUnlockLevel;

		private int unlockLevel;
		private float[] price;
		private float[] portions;

		/// <summary>
		/// The base constructor receives 5, and price and portions are then sized by the base's
		/// count.
		/// </summary>
		public BMEquipmentParam() : base(5)
		{
            price = new float[count];
            portions = new float[count];
        }
		
		/// <summary>
		/// Base unlocking runs first, then the current level is set to that id.
		/// </summary>
		public override void Unlock(int id)
		{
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
		/// The id is clamped, so one past the end gives the last level's price and a negative id
		/// gives the first.
		/// </summary>
		public float GetPrice(int id)
		{
			return price[Mathf.Clamp(id, 0, price.Length - 1)];
		}
		
		/// <summary>
		/// currentLevel below zero gives 0 instead of reading the array.
		/// </summary>
		public float GetPrice()
		{
			if (currentLevel >= 0)
				return price[currentLevel];

			return 0;
		}
		
		public void SetPrice(int id, float price)
		{
			this.price[id] = price;
		}

		/// <summary>
		/// Unlike GetPrice(int), the id is not clamped here, so it must be a valid level index.
		/// </summary>
		public float GetPortions(int id)
		{
			return portions[id];
		}
		
		public float GetPortions()
		{
			if (currentLevel >= 0)
				return portions[currentLevel];

			return 0;
		}
		
		public void SetPortions(int id, float portions)
		{
			this.portions[id] = portions;
		}
	}
}
