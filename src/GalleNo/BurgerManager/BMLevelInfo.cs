/*
 * Holds one level's settings (time, tip value, customer delay, difficulty, star thresholds, dishes
 * per customer), the player's results, and the customer orders, each of which has three dish
 * slots. Reset clears the results and orders but leaves the settings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalleNo.BurgerManager
{
	public class BMLevelInfo
	{		
		public bool			available = false;
		public float        time = 0.0f;		
		public float        tipValue  = 0.0f;
		public float        customerDelay = 0.0f;		
		public int[]        starsScore = new int[3] {0, 0, 0};
		public float		difficulty = 0.0f;
		
		public int			userStars = 0;
		public int			userMoney = 0;
		public int          userTip = 0;
		
		public float		dishesPerCustomer = 1.0f;
		public List< COrder > orderList = new List< COrder >();
		
		/// <summary>
		/// The second and third thresholds are scaled by 0.81/0.68 and 1/0.68. All three are then
		/// rounded to multiples of 5 in two ways, and the set whose two gaps are closer to equal
		/// wins; a tie picks the second set. For score 100 the raw thresholds are 100, 119 and 147.
		/// Plain rounding gives 100, 120, 145 (gaps 20 and 25). The +2.5 rounding gives 100, 120,
		/// 150, since Mathf.Round takes 20.5 to 20 (gaps 20 and 30). The first set wins.
		/// </summary>
		public void SetScoreForFirstStar( int score )
		{
			starsScore[0] = score;			
			starsScore[1] = (int) Mathf.Floor( 0.81f * score / ( 0.68f ) );
			starsScore[2] = (int) Mathf.Floor( 1.00f * score / ( 0.68f ) );
		
			int score1 = (int) ( Mathf.Round( starsScore[0] / 5f ) * 5 );
			int score2 = (int) ( Mathf.Round( starsScore[1] / 5f ) * 5 );
			int score3 = (int) ( Mathf.Round( starsScore[2] / 5f ) * 5 );
			
			int score4 = (int) ( Mathf.Round( ( starsScore[0] + 2.5f )/ 5 ) * 5 );
			int score5 = (int) ( Mathf.Round( ( starsScore[1] + 2.5f )/ 5 ) * 5 );
			int score6 = (int) ( Mathf.Round( ( starsScore[2] + 2.5f )/ 5 ) * 5 );			

			int score_1 = score2 - score1;
			int score_2 = score3 - score2;
			float score_3 = score5 - score4;
			float score_4 = score6 - score5;
			
			float d1 = Mathf.Abs( score_1 - score_2 );
			float d2 = Mathf.Abs( score_3 - score_4 );
			
			if( d1 < d2 )
			{
				starsScore[0] = score1;
				starsScore[1] = score2;
				starsScore[2] = score3;
			}
			else
			{
				starsScore[0] = score4;
				starsScore[1] = score5;
				starsScore[2] = score6;
			}
		}
		
		/// <summary>
		/// Every order has exactly three slots, filled in argument order.
		/// </summary>
		public void AddCustomerOrder(int order_1, int order_2, int order_3 )
		{
			COrder customerOrder = new COrder();
			customerOrder.order[0] = order_1;
			customerOrder.order[1] = order_2;
			customerOrder.order[2] = order_3;
			orderList.Add( customerOrder );
		}
		
		/// <summary>
		/// The settings fields are left untouched. Only availability, results and orders are
		/// cleared.
		/// </summary>
		public void Reset()
		{			
			for( int i = 0; i < orderList.Count; i++)
				orderList[i].Reset();
			
			orderList.Clear();
			orderList = new List< COrder >(); 
						
			available = false;	
			userStars = 0;
			userMoney = 0;
			userTip = 0;
		}
		
		public class COrder	
		{
			public int[] order = new int [3];
						
			public COrder()
			{				
			}
			
			public void Reset()
			{
				for( int i = 0; i < order.Length; i++)
					order[i] = 0;
			}
		}
		
	}
}
