/*
 * Stores, for each level of a decoration upgrade, the waiting-time and tip bonus it grants, and
 * adds them up in several ways. The current-level getters total every level up to currentLevel, so
 * bonuses stack. The Available variants use the base class's isAvailable flags, and the All and
 * Max variants look at every level. Init fills one level at a time, and Reset zeroes every value
 * after the base reset.
 */
using UnityEngine;

namespace GalleNo.SushiManager
{
	public class BMDecorationParam : BMUpgradeParam 
	{
        /// <summary>
        /// Bonus per level, with arrays sized by the count the base class sets from base(4).
        /// </summary>
        private float[] waitingTime;
        private float[] tipAmount;

		/// <summary>
		/// Indices into nameXML for each decoration.
		/// </summary>
		public static int eBonsaiTree = 0;
		public static int eLamps = 1;
		public static int eBoat = 2;
		public static int eMax = 3;
		
		public static string[] nameXML = { "BonsaiTree", "Lamps", "Boat" };
		public static string[] name = {
			"TID_UPGRADE_1", "TID_UPGRADE_2", "TID_UPGRADE_3",
			"TID_UPGRADE_6", "TID_UPGRADE_7", "TID_UPGRADE_8", "TID_UPGRADE_9", "TID_UPGRADE_10", "TID_UPGRADE_11"
		};

		public BMDecorationParam() : base(4)
		{
            waitingTime = new float[count];
            tipAmount = new float[count];
        }
		
		/// <summary>
		/// level must be below count; each call overwrites the values for that one level.
		/// </summary>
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

        /// <summary>
        /// Sums levels 0 through currentLevel; with values {2, 3, 5, 0} and currentLevel 1 this
        /// gives 5, and a negative currentLevel gives 0.
        /// </summary>
        public float GetWaitingTime()
        {
            float sum = 0.0f;
            for (int i = 0; i <= currentLevel; ++i)
            {
                sum += waitingTime[i];
            }

            return sum;
        }

        public float GetTipAmount()
		{
            float sum = 0.0f;
            for (int i = 0; i <= currentLevel; ++i)
            {
                sum += tipAmount[i];
            }

			return sum;
        }

        /// <summary>
        /// Adds only levels marked available, whether or not they are at or below the current
        /// level.
        /// </summary>
        public float GetAvailableWaitingTime()
		{
			float sum = 0.0f;
            for (int i = 0; i < waitingTime.Length; ++i)
            {
                if (isAvailable[i])
                {
                    sum += waitingTime[i];
                }
            }
			
			return sum;
        }

        public float GetAvailableTipAmount()
		{
			float sum = 0.0f;
            for (int i = 0; i < tipAmount.Length; ++i)
            {
                if (isAvailable[i])
                {
                    sum += tipAmount[i];
                }
            }
			
			return sum;
        }

        /// <summary>
        /// The largest single-level value, starting from 0, so it never returns a negative.
        /// </summary>
        public float GetMaxWaitingTime()
		{
			float max = 0.0f;

            for (int i = 0; i < waitingTime.Length; ++i)
            {
                if (waitingTime[i] > max)
                {
                    max = waitingTime[i];
                }
            }
			
			return max;
        }

        public float GetAllTipAmount()
        {
            float sum = 0.0f;
            for (int i = 0; i < tipAmount.Length; ++i)
            {
                sum += tipAmount[i];
            }

            return sum;
        }

        public float GetAllWaitingTime()
		{
			float sum = 0.0f;
            for (int i = 0; i < waitingTime.Length; ++i)
            {
                sum += waitingTime[i];
            }
			
			return sum;
        }

        public float GetMaxTipAmount()
		{
			float max = 0.0f;

            for (int i = 0; i < tipAmount.Length; ++i)
            {
                if (tipAmount[i] > max)
                {
                    max = tipAmount[i];
                }
            }
			
			return max;
        }

		public override void Reset()
		{
			base.Reset();
			
            for (int i = 0; i < count; ++i)
            {
                waitingTime[i] = 0.0f;
                tipAmount[i] = 0.0f;
            }
        }
    }
}
