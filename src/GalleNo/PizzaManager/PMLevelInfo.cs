/*
 * Holds one level's settings, its star thresholds, the player's results and a list of customer
 * orders, each a three-slot array of ints. Reset zeroes every order, replaces the list, and clears
 * the availability flag and the user results, leaving time, thresholds and tuning values as they
 * were.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalleNo.PizzaManager
{
	public class PMLevelInfo
	{
		public bool available = false;
		public float time = 0;
		public int[] starsScore = new int[3];
		public float tipValue = 0f;
		public float customerDelay = 0f;
		public float dishesPerCustomer = 1f;
		public float difficulty = 0f;

		public int userStars;
		public int userMoney;
		public int userTip;

		public List<COrder> orderList = new List<COrder>();
		
		/// <summary>
		/// Derives the other thresholds from the first-star score with ratios 0.81/0.68 and 1/0.68,
		/// then rounds each to a multiple of 5; e.g. 100 gives 119 and 147, which round to 100, 120
		/// and 145.
		/// </summary>
		public void SetScoreForFirstStar(int score){
			starsScore[0] = score;
			starsScore[1] = (int)(Mathf.Floor(0.81f*score / 0.68f));
			starsScore[2] = (int)(Mathf.Floor(1.00f*score / 0.68f));

			starsScore[0] = (int)(Mathf.Round(starsScore[0] / 5f) * 5f);
			starsScore[1] = (int)(Mathf.Round(starsScore[1] / 5f) * 5f);
			starsScore[2] = (int)(Mathf.Round(starsScore[2] / 5f) * 5f);
		}
		
		public void AddCustomerOrder(int order_1, int order_2, int order_3)
		{
			COrder newOrder = new COrder();
			newOrder.order[0] = order_1;
			newOrder.order[1] = order_2;
			newOrder.order[2] = order_3;
			orderList.Add(newOrder);
		}
		
		public void Reset()
		{
			for(int i=0; i<orderList.Count; ++i)
			{
				orderList[i].Reset();
			}
			orderList.Clear();
			orderList = new List<COrder>();
			available = false;
		    userStars = 0;
			userMoney = 0;
			userTip = 0;
		}
		
		public class COrder
		{
			public int[] order = new int[3];
			
			public void Reset()
			{
				for (int i=0;i<order.Length;++i)
				{
					order[i]=0;	
				}	
			}
		}
		
		public PMLevelInfo ()
		{
			
		}
	}
}
