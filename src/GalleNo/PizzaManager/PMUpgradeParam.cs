/*
 * Holds per-level upgrade data for one item: an availability flag and a price for each of count
 * levels, plus the current level, where -1 means none bought. Every index is range-checked, so
 * out-of-range reads return false or 0 and writes are ignored.
 */
using UnityEngine;

using GalleNo.PizzaManager;
 

namespace GalleNo.PizzaManager

{
	public class PMUpgradeParam

	{
		protected bool[] isAvailable;
		protected float[] upgradePrice;
		protected int currentLevel = -1;
		protected int count = 1;
		
		public PMUpgradeParam(int num)

		{
			// At least one level is always allocated; 0 or a negative number becomes 1.
			if (num < 1)

			{
				num = 1;
			}
			count = num;
			isAvailable = new bool[count];
			upgradePrice = new float[count];
		}

		public int Count()

		{
			return count;
		}

		public void SetCurrentLevel(int id)

		{
			if (id < -1)
			{
				return;
			}
			// High values are clamped: with count 3, SetCurrentLevel(5) gives 2, while -2 is
			// ignored and leaves the level unchanged.
			currentLevel = (id < count) ? id : (count - 1);
		}

		public int GetCurrentLevel()

		{
			return currentLevel;
		}

		public bool IsAvailable(int id)

		{
			if (id < 0 || id >= count)
			{
				return false;
			}
			return isAvailable[id];
		}
		
		public virtual void Unlock(int id)

		{
			if (id < 0 || id >= count)
			{
				return;
			}
			isAvailable[id] = true;
		}

		public float GetUpgradePrice(int id)

		{
			if (id < 0 || id >= count)
			{
				return 0;
			}
			return upgradePrice[id];
		}

		public void SetUpgradePrice(int id, float value)

		{
			if (id < 0 || id >= count)
			{
				return;
			}
			upgradePrice[id] = value;
		}

		public virtual void Reset()

		{
			// Count and the array sizes stay the same; only the level, flags and prices return to
			// their starting values.
			currentLevel = -1;
			for (int idx = 0; idx < count; idx++)

			{
				isAvailable[idx] = false;
				upgradePrice[idx] = 0;
			}
		}
	}
}
