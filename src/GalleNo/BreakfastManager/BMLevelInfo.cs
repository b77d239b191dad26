/*
 * Holds one level's settings, the player's results for it and a list of customer orders with three
 * slots each. SetScoreForFirstStar derives all three star thresholds from the first one, and Reset
 * clears the orders and the player's results.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.BreakfastManager
{
	public class BMLevelInfo
	{
		public class COrder
		{
			/// <summary>
			/// Three dish order IDs, one per slot, filled by AddCustomerOrder.
			/// </summary>
			public int[] order = new int[3];

			public COrder()
			{
				
			}
			
			public void Reset()
			{
				for(int i=0; i<order.Length; i++)
					order[i] = 0;
			}
		}

		public bool available;
		public int[] starsScore = new int[3];
		public float time;
		public float tipValue;
		public float customerDelay;
		public float difficulty;
		public float dishesPerCustomer = 1.0f;
		public int userStars;
		public int userMoney;
		public int userTip;

		public List<COrder> orderList = new List<COrder>();

		public BMLevelInfo()
		{
			
		}

		/// <summary>
		/// Scales the score by 0.81/0.68 and 1.0/0.68, snaps to multiples of 5, then lowers B and A
		/// until each is at most 0.85 of the next. For 100, this gives 100, 119, 147, then A=100,
		/// B=120, C=145, with no lowering needed.
		/// </summary>
		public void SetScoreForFirstStar(int score)
		{
			starsScore[0] = score;
            starsScore[1] = (int)Mathf.Floor(0.81f * score / 0.68f);
            starsScore[2] = (int)Mathf.Floor(1.0f * score / 0.68f);
			float A = Mathf.Round(starsScore[0]/5.0f) * 5.0f;
			float B = Mathf.Ceil(starsScore[1]/5.0f) * 5.0f;
			float C = Mathf.Round(starsScore[2]/5.0f) * 5.0f;
			for(; B/C > 0.85f; B-=5.0f);
			for(; A/B > 0.85f; A-=5.0f);
			starsScore[0] = (int)A;
			starsScore[1] = (int)B;
			starsScore[2] = (int)C;
		}

		public void AddCustomerOrder(int order_1, int order_2, int order_3)
		{
			COrder customer = new COrder();
			customer.order[0] = order_1;
			customer.order[1] = order_2;
			customer.order[2] = order_3;
			orderList.Add(customer);
		}

		/// <summary>
		/// Only orders, availability and user results are cleared; thresholds, time and the other
		/// tuning values are kept.
		/// </summary>
		public void Reset()
		{
			for(int i=0; i<orderList.Count; i++)
				orderList[i].Reset();
			orderList.Clear();
			orderList = new List<COrder>();
			available = false;
			userStars = 0;
			userMoney = 0;
			userTip = 0;
		}
	}
}
