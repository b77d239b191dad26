/*
 * Holds per-level price and portion values for an equipment upgrade on top of PMUpgradeParam. The
 * constructor passes 4 to the base and sizes both arrays by the inherited count. Unlock also calls
 * SetCurrentLevel with the same id, so the parameterless GetPrice and GetPortions read the newly
 * unlocked level. The e* constants index three parallel 18-entry tables: XML names, icon names and
 * text ids. A separate unlockLevel value is only stored and returned.
 */
using UnityEngine;

namespace GalleNo.PizzaManager
{
	public class PMEquipmentParam : PMUpgradeParam{
		public static int eCake1=0;
		public static int eCake2=1;
		public static int eKetchup=2;
		public static int eCheese=3;
		public static int eMozarella=4;
		public static int eTomatoes=5;
		public static int eChampignone=6;
		public static int eSpinach=7;
		public static int eSalami=8;
		public static int eBacon=9;
		public static int eShrimps=10;
		public static int ePepper=11;
		public static int eOnion=12;
		public static int eOlives=13;
		public static int eJuice=14;
		public static int ePlate1=15;
		public static int ePlate2=16;
		public static int eOvenNum=17;
		public static int eMax=18;

		public static string[] nameXML = new string[]{"EquipmentCake1", "EquipmentCake2", "EquipmentKetchup", "EquipmentCheese", "EquipmentMozarella", "EquipmentTomatoes", "EquipmentChampignone", "EquipmentSpinach", "EquipmentSalami", "EquipmentBacon", "EquipmentShrimps", "EquipmentPepper", "EquipmentOnion", "EquipmentOlives", "EquipmentJuice", "EquipmentPlate1", "EquipmentPlate2",  "EquipmentOvenNum"};
		public static string[] iconName = new string[]{"crust_1", "crust_2", "souce", "cheese", "mozarella", "tomatoes", "champignones", "spinach", "salami", "bacon", "shrimps", "pepper", "onion", "olives", "juice", "crust_1", "crust_1",  "crust_1"};
		public static string[] name = new string[]{"TID_FOOD_13", "TID_FOOD_14", "TID_FOOD_1", "TID_FOOD_2", "TID_FOOD_8", "TID_FOOD_5", "TID_FOOD_4", "TID_FOOD_9", "TID_FOOD_3", "TID_FOOD_7", "TID_FOOD_10", "TID_FOOD_12", "TID_FOOD_11", "TID_FOOD_6", "TID_UPGRADE_4", "TID_UPGRADE_1", "TID_UPGRADE_2", "TID_UPGRADE_3"};

		private int unlockLevel;
		private float[] price;
		private float[] portions;

		public PMEquipmentParam() : base(4)
		{
			price = new float[count];
			portions = new float[count];
		}

		/// <summary>
		/// Unlocking a level also makes it the current level, after the base unlock.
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

		public float GetPrice(int id)
		{
			return price[id];
		}

		/// <summary>
		/// Returns 0 when no level is current (currentLevel below 0).
		/// </summary>
		public float GetPrice()
		{
			if(currentLevel>=0)
				return price[currentLevel];
			return 0f;
		}

		public void SetPrice(int id, float price)
		{
			this.price[id] = price;
		}

		public float GetPortions(int id)
		{
			return portions[id];
		}

		public float GetPortions()
		{
			if(currentLevel>=0)
				return portions[currentLevel];
			return 0f;
		}

		public void SetPortions(int id, float portions)
		{
			this.portions[id] = portions;
		}
	}
}
