/*
 * Holds equipment upgrade data: an index for each ingredient or device, its XML and text keys, and
 * per-level price and portion values. Unlocking a level also makes it the current level, and the
 * current-level getters return 0 while no level is current.
 */
using UnityEngine;

namespace GalleNo.BurgerManager {
	public class BMEquipmentParam : BMUpgradeParam {
		
		/// <summary>
		/// Indices 0 through 42 into nameXML and name, which both have 43 entries in this order.
		/// eMax is the count.
		/// </summary>
		public static int eCake1 = 0;
		public static int eCake2 = 1;
		public static int eKetchup = 2;
		public static int eCheese = 3;
		public static int eMozarella = 4;
		public static int eTomatoes = 5;
		public static int eChampignone = 6;
		public static int eSpinach = 7;
		public static int eSalami = 8;
		public static int eBacon = 9;
		public static int eShrimps = 10;
		public static int ePepper = 11;
		public static int eOnion = 12;
		public static int eOlives = 13;
		public static int eJuice = 14;
		public static int ePlate1 = 15;
		public static int ePlate2 = 16;
		public static int eOvenNum = 17;
		public static int eOnionRings = 18;
		public static int eFries = 19;
		public static int eHotWings = 20;
		public static int eNuggets = 21;
		public static int eIceCreamVanilla = 22;
		public static int eIceCreamChocolate = 23;
		public static int eIceCreamNum = 24;
		public static int eIceCreamIcingCacao = 25;
		public static int eIceCreamIcingStrawberry = 26;
		public static int eIceCreamIcingCaramel = 27;
		public static int eIceCreamToppingChestnut = 28;
		public static int eIceCreamToppingWhiteChocolate = 29;
		public static int eIceCreamToppingDarkChocolate = 30;
		public static int eCola = 31;
		public static int eRoll = 32;
		public static int eFryingPanNum = 33;
		public static int eBaconForBurger = 34;
		public static int eBeef = 35;
		public static int ePoultry = 36;
		public static int eCheeseForBurger = 37;
		public static int eTomatoesForBurger = 38;
		public static int eSalad = 39;
		public static int eOnionForBurger = 40;
	    public static int eDeepFryerNum = 41;
        public static int eBurgerPlate = 42;
        public static int eMax = 43;

		public static string[] nameXML = {"EquipmentCake1", 
										  "EquipmentCake2", 
										  "EquipmentKetchup", 
										  "EquipmentCheese", 
									      "EquipmentMozarella", 
										  "EquipmentTomatoes", 
										  "EquipmentChampignone", 
										  "EquipmentSpinach", 
										  "EquipmentSalami", 
										  "EquipmentBacon", 
										  "EquipmentShrimps", 
										  "EquipmentPepper", 
										  "EquipmentOnion", 
										  "EquipmentOlives", 
										  "EquipmentJuice", 
										  "EquipmentPlate1", 
										  "EquipmentPlate2", 
										  "EquipmentOvenNum",
										  "EquipmentOnionRings",
										  "EquipmentFries",
										  "EquipmentHotWings",
										  "EquipmentNuggets",
										  "EquipmentIceCreamVanilla",
										  "EquipmentIceCreamChocolate",
										  "EquipmentIceCreamNum",
										  "EquipmentIceCreamIcingCacao",
										  "EquipmentIceCreamIcingStrawberry",
										  "EquipmentIceCreamIcingCaramel",
										  "EquipmentIceCreamToppingChestnut",
										  "EquipmentIceCreamToppingWhiteChocolate",
										  "EquipmentIceCreamToppingDarkChocolate",
										  "EquipmentCola",
										  "EquipmentRoll",
										  "EquipmentFryingPanNum",
										  "EquipmentBaconForBurger",
										  "EquipmentBeef",
										  "EquipmentPoultry",
										  "EquipmentCheeseForBurger",
										  "EquipmentTomatoesForBurger",
										  "EquipmentSalad",
										  "EquipmentOnionForBurger",
	                                      "EquipmentDeepFryerNum",
                                          "EquipmentBurgerPlate"};

		/// <summary>
		/// Has entries only for indices 0 through 18.
		/// </summary>
		public static string[] iconName = {"crust_1", 
										   "crust_2", 
										   "souce", 
										   "cheese", 
										   "mozarella", 
										   "tomatoes", 
										   "champignones", 
										   "spinach", 
										   "salami", 
										   "bacon", 
										   "shrimps", 
										   "pepper", 
										   "onion", 
										   "olives", 
				 						   "juice",
				 						   "crust_1",//plate
				 						   "crust_1",//plate
				 						   "crust_1",//oven
				 						   "crust_1"
		};

		/// <summary>
		/// Text keys by equipment index. The numbers do not follow index order.
		/// </summary>
		public static string[] name = {"TID_FOOD_13",
									   "TID_FOOD_14", 
									   "TID_FOOD_1", 
				 					   "TID_FOOD_2", 
									   "TID_FOOD_8",
									   "TID_FOOD_5", 
									   "TID_FOOD_4",
									   "TID_FOOD_9", 
				 					   "TID_FOOD_3", 
									   "TID_FOOD_7",
									   "TID_FOOD_10", 
				 					   "TID_FOOD_12", 
									   "TID_FOOD_11",
									   "TID_FOOD_6", 
				 					   "TID_UPGRADE_4",
				 					   "TID_UPGRADE_1",
				 					   "TID_UPGRADE_2",
				 					   "TID_UPGRADE_3",
				 					   "TID_BURGER_UPGRADE_12",
				 					   "TID_BURGER_UPGRADE_11",
				 					   "TID_BURGER_UPGRADE_13",
				 					   "TID_BURGER_UPGRADE_14",
				 					   "TID_BURGER_UPGRADE_9",
				 					   "TID_BURGER_UPGRADE_10",
				 					   "TID_BURGER_UPGRADE_8",
				 					   "TID_BURGER_UPGRADE_18",
				 					   "TID_BURGER_UPGRADE_19",
				 					   "TID_BURGER_UPGRADE_20",
				 					   "TID_BURGER_UPGRADE_21",
				 					   "TID_BURGER_UPGRADE_22",
				 					   "TID_BURGER_UPGRADE_23",
				 					   "TID_BURGER_UPGRADE_1",
				 					   "TID_BURGER_UPGRADE_24",
				 					   "TID_BURGER_UPGRADE_3",
				 					   "TID_BURGER_UPGRADE_16",
				 					   "TID_BURGER_UPGRADE_15",
				 					   "TID_BURGER_UPGRADE_17",
				 					   "TID_BURGER_UPGRADE_4",
				 					   "TID_BURGER_UPGRADE_5",
				 					   "TID_BURGER_UPGRADE_6",
				 					   "TID_BURGER_UPGRADE_25",
				 					   "TID_BURGER_UPGRADE_7",
				 					   "TID_BURGER_UPGRADE_2"};
		
		internal int maxUnlockLevel;
		private int unlockLevel;

		/// <summary>
		/// Price and portion arrays are sized from the level count the base class sets up.
		/// </summary>
		public BMEquipmentParam () : base (5) {
			price = new float[count];
			portions = new float[count];
		}
		/// <summary>
		/// Unlocking a level also makes it the current level, so GetPrice() and GetPortions() move
		/// to it.
		/// </summary>
		public override void Unlock (int id)
		{
			base.Unlock (id);
			SetCurrentLevel (id);
		}

		public void SetUnlockLevel(int level){
			unlockLevel = level;
		}

		public int GetUnlockLevel(){
			return unlockLevel;
		}

		private float[] price;

		/// <summary>
		/// Out-of-range ids are clamped, so -1 reads level 0 and a too-large id reads the last
		/// level. GetPortions(id) does not clamp.
		/// </summary>
		public float GetPrice (int id){
			return price [Mathf.Clamp (id, 0, price.Length-1)];
		}

		/// <summary>
		/// A currentLevel below zero means no level is current, and the price is then 0.
		/// </summary>
		public float GetPrice(){
			if (currentLevel >= 0) {
				return price [currentLevel];
			}
			return 0;
		}

		public void SetPrice (int id, float price){
			this.price [id] = price;
		}

		private float[] portions;

		public float GetPortions (int id){
			return portions [id];
		}

		public float GetPortions(){
			if (currentLevel >= 0) {
				return portions [currentLevel];
			}
			return 0;
		}

		public void SetPortions (int id, float portions){
			this.portions [id] = portions;
		}
	}
}
