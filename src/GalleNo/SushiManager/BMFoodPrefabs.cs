/*
 * Holds every dish prefab and its cached food component, and answers price and ingredient queries
 * by order id. The first instance to wake becomes the shared instance returned by GetFood. It can
 * also reprice every dish from current or level-specific ingredient prices.
 */
using UnityEngine;

namespace GalleNo.SushiManager 
{
	public class BMFoodPrefabs : MonoBehaviour 
	{
		private static BMFoodPrefabs instance;

		public GameObject[] dishes;
        internal BMFoodContainer[] containers;

		// Use this for initialization
		void Awake () 
		{
			// Only the first instance is kept as the shared one, though every instance still fills
			// its own containers.
			if(instance == null)
			{
				instance = this;
			}

            containers = new BMFoodContainer[dishes.Length];
			for(int i = 0; i < dishes.Length; ++i)
            {
                containers[i] = dishes[i].GetComponent<BMFoodContainer>();
            }
		}

        /// <summary>
        /// Linear search for the first container with this orderID; an id of zero or less, or one
        /// not found, gives 0. The level price is computed without changing the stored price.
        /// </summary>
        internal float ComputePrice(int orderID, int levelID)
        {
            if (orderID > 0)
            {
                for (int i = 0; i < containers.Length; ++i)
                {
                    if (containers[i].orderID == orderID)
                    {
                        return containers[i].ComputePriceForId(levelID);
                    }
                }
            }
            return 0.0f;
        }

        public float GetPrice(int orderID)
        {
            if (orderID > 0)
			{
                for (int i = 0; i < containers.Length; ++i)
				{
                    if (containers[i].orderID == orderID)
					{
                        return containers[i].price;
					}
				}
			}
            return 0.0f;
		}

		public int GetIngredientsNum(int orderID)
		{
			if(orderID > 0)
			{
                for (int i = 0; i < containers.Length; ++i)
				{
                    if (containers[i].orderID == orderID)
					{
                        return containers[i].ingredients.Length;
					}
				}
			}
			return 0;
		}		
		
		// update food current price
		public void UpdateFoodCurrentPrice()
        {
            for (int i = 0; i < containers.Length; ++i)
            {
                containers[i].UpdatePrice();
            }
		}

        // update food price for specific upgrade level
		public void UpdateFoodPrice(int id)
        {
            for (int i = 0; i < containers.Length; ++i)
            {
                containers[i].UpdatePrice(id);
            }
        }
		
		/// <summary>
		/// Null until some instance has run Awake.
		/// </summary>
		public static BMFoodPrefabs GetFood()
		{
			return instance;
		}
	}
}
