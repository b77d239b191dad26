/*
 * Holds per-step availability flags and prices for an upgradable item, together with its current
 * level, where -1 means no level has been reached. Every index-taking accessor checks the index
 * against count. Out of range, writes are ignored and reads return false or 0. Unlock and Reset
 * are virtual, so subclasses can extend them.
 */
using UnityEngine;

namespace GalleNo.SushiManager
{
    public class BMUpgradeParam
    {
        protected bool[]    isAvailable;
        protected float[]   upgradePrice;
        protected int       currentLevel    = -1;
        protected int       count           = 1;
        
        /// <summary>
        /// At least one step always exists: a num of 0 or less becomes 1.
        /// </summary>
        public BMUpgradeParam(int num)
        {
            if (num < 1)
                num = 1;
            
            count = num;
            
            isAvailable  = new bool  [count];
            upgradePrice = new float [count];
        }
        
        public int Count()
        {
            return count;
        }
        
        /// <summary>
        /// Values below -1 are ignored, and values past the end are clamped. With count 3,
        /// SetCurrentLevel(5) stores 2, while -1 returns the item to no level.
        /// </summary>
        public void SetCurrentLevel(int id)
        {
            if (id >= -1)
            {
                currentLevel = (id >= count) ? (count-1) : id;
            }
        }
        
        public int GetCurrentLevel()
        {
            return currentLevel;
        }
        
        public bool IsAvailable(int id)
        {
            if (id >= 0 && id < count)
            {
                return isAvailable[id];
            }
            return false;
        }
        
        public virtual void Unlock(int id)
        {
            if (id >= 0 && id < count)
            {
                isAvailable[id] = true;
            }
        }
        
        public float GetUpgradePrice(int id)
        {
            if (id >= 0 && id < count)
            {
                return upgradePrice[id];
            }
            return 0.0f;
        }
        
        public void SetUpgradePrice(int id, float value)
        {
            if (id >= 0 && id < count)
            {
                upgradePrice[id] = value;
            }
        }
        
        /// <summary>
        /// Clears the level, flags and prices but keeps count and the same arrays.
        /// </summary>
        public virtual void Reset()
        {
            currentLevel = -1;
            
            for (int i=0; i<count; i++)
            {
                isAvailable[i]  = false;
                upgradePrice[i] = 0.0f;
            }
        }
    }
}
