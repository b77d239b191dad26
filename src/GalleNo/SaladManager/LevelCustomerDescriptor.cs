/*
 * Describes the levels. Each LevelCustomerDescriptor names up to three orders for one customer,
 * and LevelDescriptor holds a level's customers, its timing and scoring stats, and the player's
 * saved best results. LoadFromXml resolves customer orders against a shared order table, sums
 * their prices at three upgrade levels and derives the three star thresholds from the Level1 sum.
 * Stats must be loaded before LoadFromXml, because the thresholds use ScoreAddend and
 * ScoreMultiplier.
 */
using System.Collections.Generic;

using System.Xml;

using UnityEngine;

namespace GalleNo.SaladManager
{
    /// <summary>
    /// Level customer descriptor.
    /// </summary>
    public class LevelCustomerDescriptor
    {
        public BaseOrderDescriptor Order1;
        public BaseOrderDescriptor Order2;
        public BaseOrderDescriptor Order3;

        /// <summary>
        /// Checks Order1, Order2 and Order3 in turn and returns true at the first compatible one;
        /// empty slots are skipped.
        /// </summary>
        public bool IsOrderCompatible(BaseOrder order)
        {
            if (this.Order1 != null && this.Order1.IsOrderCompatible(order))
            {
                return true;
            }
            if (this.Order2 != null && this.Order2.IsOrderCompatible(order))
            {
                return true;
            }
            if (this.Order3 != null && this.Order3.IsOrderCompatible(order))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Zero-based: 0 to 2 map to Order1 to Order3, and any other index gives null.
        /// </summary>
        public BaseOrderDescriptor GetOrderByIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return this.Order1;
                case 1:
                    return this.Order2;
                case 2:
                    return this.Order3;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Counts only the leading filled slots. Order2 counts only when Order1 is set, and Order3
        /// only when both are, so Order1 and Order3 alone give 1.
        /// </summary>
        public int OrdersCount 
        { 
            get
            {
                int count = 0;
                if (this.Order1 != null)
                {
                    count++;
                    if (this.Order2 != null)
                    {
                        count++;
                        if (this.Order3 != null)
                        {
                            count++;
                        }
                    }
                }
                return count;
            }
        }
    }

    public class LevelDescriptor
    {
        /// <summary>
        /// Upper bound on the number of Customer_N elements LoadFromXml reads.
        /// </summary>
        public const int MaxCustomersCount = 32;

        public LevelCustomerDescriptor[] Customers;

        public float ScoreNeeded;
        public float LevelTime;
        /// <summary>
        /// Computed in LoadFromXml as orders per customer, clamped to the range 1 to 3.
        /// </summary>
        public float DishesPerCustomer;
        public float TipValue;
        public float CustomerDelay;
        public float ScoreAddend;
        public float ScoreMultiplier;
        /// <summary>
        /// Star thresholds, computed in LoadFromXml rather than read from the XML.
        /// </summary>
        public int StarScoreValue1;
        public int StarScoreValue2;
        public int StarScoreValue3;

        /// <summary>
        /// The player's saved best results; LoadPreferences derives the star count from score plus
        /// tip.
        /// </summary>
        public float PlayerBestScore;
        public int PlayerStarsCount;
        public float PlayerBestTip;

        /// <summary>
        /// Keys use the zero-based index passed in. Stars are the thresholds reached by best score
        /// plus best tip: with thresholds 65, 75 and 90, a score of 70 and a tip of 6 give 76 and
        /// two stars. The thresholds must already be computed, so this runs after LoadFromXml.
        /// </summary>
        public void LoadPreferences(int level)
        {
            this.PlayerStarsCount = 0;
            this.PlayerBestScore = PlayerPrefs.GetFloat(string.Format("SL_Level_{0}_PlayerBestScore", level), 0f);
            this.PlayerBestTip = PlayerPrefs.GetFloat(string.Format("SL_Level_{0}_PlayerBestTip", level), 0f);

            float currentScore = this.PlayerBestScore + this.PlayerBestTip;

            if (currentScore >= this.StarScoreValue1)
            {
                this.PlayerStarsCount++;
            }
            if (currentScore >= this.StarScoreValue2)
            {
                this.PlayerStarsCount++;
            }
            if (currentScore >= this.StarScoreValue3)
            {
                this.PlayerStarsCount++;
            }
        }

        /// <summary>
        /// Stars are not stored; LoadPreferences recomputes them.
        /// </summary>
        public void SavePreferences(int level)
        {
            PlayerPrefs.SetFloat(string.Format("SL_Level_{0}_PlayerBestScore", level), this.PlayerBestScore);
            PlayerPrefs.SetFloat(string.Format("SL_Level_{0}_PlayerBestTip", level), this.PlayerBestTip);
        }

        /// <summary>
        /// Clears memory only; the stored values stay until SavePreferences runs.
        /// </summary>
        public void ResetPreferences()
        {
            this.PlayerBestScore = 0;
            this.PlayerBestTip = 0f;
            this.PlayerStarsCount = 0;
        }

        private void Debug_DumpData()
        {
        }

        /// <summary>
        /// Each TryGetValue writes its out field even on failure, so a missing or unparsable
        /// attribute sets that stat to 0.
        /// </summary>
        public void LoadStatsFromXml(XmlElement element)
        {
            element.TryGetValue("LevelTime", out this.LevelTime);
            element.TryGetValue("TipValue", out this.TipValue);
            element.TryGetValue("CustomerDelay", out this.CustomerDelay);
            element.TryGetValue("ScoreAddend", out this.ScoreAddend);
            element.TryGetValue("ScoreMultiplier", out this.ScoreMultiplier);
        }

        public void LoadFromXml(int levelIndex, Dictionary<string, BaseOrderDescriptor> orders, XmlElement element)
        {
            int customersCount = 0;
            // Counts consecutive Customer_1, Customer_2 and later elements, stopping at the first
            // gap or at 32.
            for (int customerIndex = 0; customerIndex < MaxCustomersCount; ++customerIndex)
            {
                var customerName = "Customer_" + (customerIndex + 1).ToString();
                var customerElement = element[customerName];
                if (customerElement != null)
                {
                    customersCount++;
                }
                else
                {
                    break;
                }
            }

            var priceSum1 = 0f;
            var priceSum2 = 0f;
            var priceSum3 = 0f;
            var ordersCount = 0;
            var ingredientsCount = 0;
            // Set of distinct ingredients across all orders, while ingredientsCount adds each
            // order's count including repeats; both feed only the log line.
            var ingredients = new HashSet<EquipmentItem>();

            this.Customers = new LevelCustomerDescriptor[customersCount];
            for (int i = 0; i < this.Customers.Length; ++i)
            {
                // Per-customer price sums at Level1, Level2 and Level3, added to the level totals
                // after all three of the customer's orders.
                var priceSuml1 = 0f;
                var priceSuml2 = 0f;
                var priceSuml3 = 0f;

                var customerName = "Customer_" + (i + 1).ToString();
                var customerElement = element[customerName];
                var customer = new LevelCustomerDescriptor();

                // Each Customer element needs all three attributes; "0" marks an empty slot.
                var orderName1 = customerElement.Attributes["Order1"].Value;
                var orderName2 = customerElement.Attributes["Order2"].Value;
                var orderName3 = customerElement.Attributes["Order3"].Value;

                if (orderName1 != null && orderName1 != "0")
                {
                    try
                    {
                        // Looks the id up in the order table that LevelManager builds.
                        customer.Order1 = orders[orderName1];
                    }
                    catch (System.Exception)
                    {
                        Debug.LogFormat("Cannot find order: `{0}`", orderName1);
                    }
                    customer.Order1.GetOrderPrice(ref priceSuml1, IngredientUpgradeLevel.Level1);
                    customer.Order1.GetOrderPrice(ref priceSuml2, IngredientUpgradeLevel.Level2);
                    customer.Order1.GetOrderPrice(ref priceSuml3, IngredientUpgradeLevel.Level3);
                    ordersCount++;
                    ingredientsCount += customer.Order1.GetIngredientsCount();
                    customer.Order1.FillOrderIngredients(ref ingredients);
                }
                if (orderName2 != null && orderName2 != "0")
                {
                    try
                    {
                        customer.Order2 = orders[orderName2];
                    }
                    catch (System.Exception)
                    {
                        Debug.LogFormat("Cannot find order: `{0}`", orderName2);
                    }
                    customer.Order2.GetOrderPrice(ref priceSuml1, IngredientUpgradeLevel.Level1);
                    customer.Order2.GetOrderPrice(ref priceSuml2, IngredientUpgradeLevel.Level2);
                    customer.Order2.GetOrderPrice(ref priceSuml3, IngredientUpgradeLevel.Level3);
                    ordersCount++;
                    ingredientsCount += customer.Order2.GetIngredientsCount();
                    customer.Order2.FillOrderIngredients(ref ingredients);
                }
                if (orderName3 != null && orderName3 != "0")
                {
                    try
                    {
                        customer.Order3 = orders[orderName3];
                    }
                    catch (System.Exception)
                    {
                        Debug.LogFormat("Cannot find order: `{0}`", orderName3);
                    }
                    customer.Order3.GetOrderPrice(ref priceSuml1, IngredientUpgradeLevel.Level1);
                    customer.Order3.GetOrderPrice(ref priceSuml2, IngredientUpgradeLevel.Level2);
                    customer.Order3.GetOrderPrice(ref priceSuml3, IngredientUpgradeLevel.Level3);
                    ordersCount++;
                    ingredientsCount += customer.Order3.GetIngredientsCount();
                    customer.Order3.FillOrderIngredients(ref ingredients);
                }

                priceSum1 += priceSuml1;
                priceSum2 += priceSuml2;
                priceSum3 += priceSuml3;
                this.Customers[i] = customer;
            }

            // LevelInfo: 1   T: 30   C: 2   D: 2(1.0 dan na klienta)   I: 1   M: 2   P1: 6   P2: 6   P3: 8
            Debug.Log("LevelInfo: " + (levelIndex + 1) + "   T: " + ((int)this.LevelTime) + "   C: " + this.Customers.Length + "   D: " + ordersCount + "   I: " + ingredients.Count + "   M: " + ingredientsCount + "   P1: " + priceSum1 + "   P2: " + priceSum2 + "   P3: " + priceSum3);

            // For example, 5 orders over 2 customers give 2.5; the clamp keeps the result between
            // 1 and 3.
            this.DishesPerCustomer = Mathf.Clamp((float)ordersCount / (float)this.Customers.Length, 1f, 3f);

            // The first threshold is the Level1 price sum plus ScoreAddend. The second and third
            // add ScoreMultiplier times the gap between that value and the value scaled by
            // 0.81/0.68 and by 1/0.68. With sum 61, addend 0 and multiplier 1 this gives sn1 61,
            // sn2 72 and sn3 89.
            var sn1 = (int)(priceSum1 + this.ScoreAddend);
            var sn2 = (int)(sn1 + (sn1*0.81f/0.68f - sn1)*this.ScoreMultiplier);
            var sn3 = (int)(sn1 + (sn1*1f/0.68f - sn1)*this.ScoreMultiplier);
            // Two roundings to multiples of 5: snr goes to the nearest one, and snrr rounds after
            // adding 2.5. For 61, 72 and 89 these give 60, 70, 90 and 65, 75, 90.
            var snr1 = (int)(Mathf.Round(sn1 / 5f) * 5f);
            var snr2 = (int)(Mathf.Round(sn2 / 5f) * 5f);
            var snr3 = (int)(Mathf.Round(sn3 / 5f) * 5f);
            var snrr1 = (int)(Mathf.Round((sn1 + 2.5f) / 5f) * 5f);
            var snrr2 = (int)(Mathf.Round((sn2 + 2.5f) / 5f) * 5f);
            var snrr3 = (int)(Mathf.Round((sn3 + 2.5f) / 5f) * 5f);

            var a1 = snr2 - snr1;
            var a2 = snr3 - snr2;
            var b1 = snrr2 - snrr1;
            var b2 = snrr3 - snrr2;
            var ad1 = Mathf.Abs(a1 - a2);
            var ad2 = Mathf.Abs(b1 - b2);
            // Keeps the rounding whose two gaps are closer in size, and the second one on a tie.
            // In the example the snr gaps are 10 and 20 (difference 10) and the snrr gaps are 10
            // and 15 (difference 5), so the thresholds become 65, 75 and 90.
            if (ad1 < ad2)
            {
                this.StarScoreValue1 = snr1;
                this.StarScoreValue2 = snr2;
                this.StarScoreValue3 = snr3;
            }
            else
            {
                this.StarScoreValue1 = snrr1;
                this.StarScoreValue2 = snrr2;
                this.StarScoreValue3 = snrr3;
            }

            Debug.LogFormat("LevelInfo: {0} Stars: {1} {2} {3}", levelIndex + 1, this.StarScoreValue1, this.StarScoreValue2, this.StarScoreValue3);
        }

        /// <summary>
        /// Zero-based star index; anything outside 0 to 2 gives -1.
        /// </summary>
        public int GetScoreForStar(int starIndex)
        {
            switch (starIndex)
            {
                case 0:
                    return this.StarScoreValue1;
                case 1:
                    return this.StarScoreValue2;
                case 2:
                    return this.StarScoreValue3;
            }
            return -1;
        }
    }
}
