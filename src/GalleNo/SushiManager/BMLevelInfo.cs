/*
 * Holds one level's settings, its star score thresholds, the player's result and the customer
 * orders queued for it. AddCustomerOrder appends orders three dish values at a time as COrder
 * entries. SetScoreForFirstStar derives all three star thresholds from one base score. Reset
 * empties the orders and the player's result but keeps the level settings and thresholds.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalleNo.SushiManager
{
    public class BMLevelInfo
    {
        /// <summary>
        /// One customer's order as three integer dish values; Reset sets each of them to zero.
        /// </summary>
        public class COrder
        {
            //Dishes
            public int[] order = new int[3];

            public COrder()
            {
                
            }

            public void Reset()
            {
                for (int i = 0; i < order.Length; i++)
                {
                    order[i] = 0;
                }
            }
        };

        public bool available = false;
        public float time = 0.0f;
        public float tipValue = 0.0f;
        public float customerDelay = 0.0f;
        public float dishesPerCustomer = 1.0f;
        public float difficulty;
        public int unlockDish = 0;

        //Score
        public int[] starsScore = new int[3];

        //User score
        public int userStars = 0;
        public int userMoney = 0;
        public int userTip = 0;

        public List<COrder> orderList = new List<COrder>();

        /// <summary>
        /// Scales the base score by 0.81/0.68 for the second star and by 1/0.68 for the third. It
        /// then rounds all three to multiples of 5 in two ways and keeps the way whose two gaps
        /// between stars differ least; an equal difference keeps the second way. For 98 the raw
        /// values are 98, 116 and 144. Plain rounding gives 100, 115, 145 (gaps 15, 30); rounding
        /// after adding 2.5 gives 100, 120, 145 (gaps 20, 25), so 100, 120, 145 is stored.
        /// </summary>
        public void SetScoreForFirstStar(int score)
        {
            starsScore[0] = score;
            starsScore[1] = (int)Mathf.Floor((0.81f * score) / 0.68f);
            starsScore[2] = (int)Mathf.Floor((1.0f * score) / 0.68f);

            int way1_0 = (int)(Mathf.Round(starsScore[0] / 5.0f) * 5.0f);
            int way1_1 = (int)(Mathf.Round(starsScore[1] / 5.0f) * 5.0f);
            int way1_2 = (int)(Mathf.Round(starsScore[2] / 5.0f) * 5.0f);

            int way2_0 = (int)(Mathf.Round((starsScore[0] + 2.5f) / 5.0f) * 5.0f);
            int way2_1 = (int)(Mathf.Round((starsScore[1] + 2.5f) / 5.0f) * 5.0f);
            int way2_2 = (int)(Mathf.Round((starsScore[2] + 2.5f) / 5.0f) * 5.0f);

            int way1_1_2 = way1_1 - way1_0;
            int way1_2_2 = way1_2 - way1_1;

            float way2_2_1 = way2_1 - way2_0;
            float way2_2_2 = way2_2 - way2_1;

            float way1_sub = Mathf.Abs(way1_1_2 - way1_2_2);
            float way2_sub = Mathf.Abs(way2_2_1 - way2_2_2);

            if (way1_sub < way2_sub)
            {
                starsScore[0] = way1_0;
                starsScore[1] = way1_1;
                starsScore[2] = way1_2;
            }
            else
            {
                starsScore[0] = way2_0;
                starsScore[1] = way2_1;
                starsScore[2] = way2_2;
            }
        }

        /// <summary>
        /// Define the items to add to the open order list. 
        /// </summary>
        public void AddCustomerOrder(int order_1, int order_2, int order_3)
        {
            COrder c = new COrder();
            c.order[0] = order_1;
            c.order[1] = order_2;
            c.order[2] = order_3;

            orderList.Add(c);
        }

        /// <summary>
        /// Zeroes each order before clearing the list, so any COrder or list reference still held
        /// elsewhere is emptied as well; time, tip, difficulty and starsScore are left unchanged.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < orderList.Count; i++)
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
    };
}
