/*
 * Stores per-level waiting-time and tip bonuses for decoration upgrades, on top of the level
 * tracking in PMUpgradeParam (count, currentLevel, isAvailable). The constructor passes 4 to the
 * base and sizes both arrays by the inherited count, and Init fills one level at a time. Getters
 * return a single level, a running sum up to currentLevel, a sum over levels flagged available, a
 * total or a maximum. The static e* constants index the nine-entry nameXML and name tables. A
 * currentLevel below zero means 0 from the single-level getters and zero loop passes in the
 * cumulative ones.
 */
using UnityEngine;

namespace GalleNo.PizzaManager
{
	public class PMDecorationParam : PMUpgradeParam{
		public static int eWall=0;
		public static int eFloor=1;
		public static int eCeiling=2;
		public static int ePlant=3;
		public static int eChair=4;
		public static int eLamp=5;
		public static int eKitchenCounter=6;
		public static int eKitchenTables=7;
		public static int eOven=8;
		public static int eMax=9;

		public static string[] nameXML = new string[]{"DecorationWall", "DecorationFloor",  "DecorationCeiling", "DecorationPlant", "DecorationChair", "DecorationLamp", "DecorationCounter", "DecorationTables", "DecorationOven"};
		public static string[] name = new string[]{"TID_UPGRADE_5", "TID_UPGRADE_5", "TID_UPGRADE_5", "TID_UPGRADE_6", "TID_UPGRADE_7", "TID_UPGRADE_8", "TID_UPGRADE_9", "TID_UPGRADE_10", "TID_UPGRADE_11"};

		private float[] waitingTime;
		private float[] tipAmount;
		
		public PMDecorationParam() : base(4)
		{
			// count is read after the base constructor has run, so both arrays match the base
			// level count.
			waitingTime = new float[count];
			tipAmount = new float[count];
		}

		public void Init(int level, float waitingTime, float tipAmount)
		{
			this.waitingTime[level] = waitingTime;
			this.tipAmount[level] = tipAmount;
		}

		public float GetWaitingTime(int id)
		{
			return waitingTime[id];
		}

		public float GetTipAmount(int id)
		{
			return tipAmount[id];
		}

		public float GetCurrentWaitingTime()
		{
			if(currentLevel>=0)
				return waitingTime[currentLevel];
			return 0f;
		}
		public float GetCurrentTipAmount()
		{
			if(currentLevel>=0)
				return tipAmount[currentLevel];
			return 0f;
		}

		/// <summary>
		/// Sums all levels up to and including the current one. For example, levels [5, 3, 2] with
		/// currentLevel 1 give 8.
		/// </summary>
		public float GetWaitingTime()
		{
			float value = 0f;
			for(int i=0; i<=currentLevel; i++)
			{
				value += waitingTime[i];
			}
			return value;
		}

		public float GetTipAmount()
		{
			float value = 0f;
			for(int i=0; i<=currentLevel; i++)
			{
				value += tipAmount[i];
			}
			return value;
		}

		/// <summary>
		/// Adds only the levels whose base isAvailable flag is set, regardless of currentLevel.
		/// </summary>
		public float GetAvailableWaitingTime()
		{
			float value = 0f;
			for(int i=0; i<waitingTime.Length; i++)
			{
				if(isAvailable[i])
					value += waitingTime[i];
			}
			return value;
		}

		public float GetAvailableTipAmount()
		{
			float value = 0f;
			for(int i=0; i<tipAmount.Length; i++)
			{
				if(isAvailable[i])
					value += tipAmount[i];
			}
			return value;
		}

		/// <summary>
		/// The maximum starts at 0, so the result is never below 0.
		/// </summary>
		public float GetMaxWaitingTime()
		{
			float value = 0f;
			for(int i=0; i<waitingTime.Length; i++)
			{
				if(waitingTime[i]>value)
					value = waitingTime[i];
			}
			return value;
		}
		public float GetAllTipAmount()
		{
			float value = 0f;
			for(int i=0; i<tipAmount.Length; i++)
			{
				value += tipAmount[i];
			}
			return value;
		}
		
		public float GetAllWaitingTime()
		{
			float value = 0f;
			for(int i=0; i<waitingTime.Length; i++)
			{
				value += waitingTime[i];
			}
			return value;
		}

		public float GetMaxTipAmount()
		{
			float value = 0f;
			for(int i=0; i<tipAmount.Length; i++)
			{
				if(tipAmount[i]>value)
					value = tipAmount[i];
			}
			return value;
		}

		/// <summary>
		/// Zeroes both tables after the base reset; Init has to be called again to restore the
		/// values.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			for(int i=0; i<count;i++)
			{
				waitingTime[i] = 0f;
				tipAmount[i] = 0f;
			}
		}
	}
}
