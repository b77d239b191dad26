/*
 * Builds, on Awake, an array of BMFoodContainer components that lines up index for index with the
 * dish prefabs, and answers price and ingredient-count queries by scanning it for the first
 * container whose orderID matches. Only the first instance to wake is stored for GetFood. Later
 * instances still fill their own containers but can't be reached through it.
 */
using UnityEngine;
using GalleNo.BurgerManager;

namespace GalleNo.BurgerManager
{
	public class BMFoodPrefabs : MonoBehaviour 
	{
		private static BMFoodPrefabs instance = null;
		
		public GameObject[] dishes;
		
		internal BMFoodContainer[] containers;

		private void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}
			
			containers = new BMFoodContainer[dishes.Length];
			for (int i=0; i < dishes.Length; i++)
			{
				containers[i] = dishes[i].GetComponent<BMFoodContainer>();
			}
		}
		
		internal float ComputePrice(int orderID, int levelID)
		{
			// IDs of 0 or below are never searched, so they return 0, the same as an ID no
			// container has. The same rule holds in GetPrice and GetIngredientsNum.
			if (orderID > 0)
			{
				for (int i=0; i < containers.Length; i++)
				{
					if (containers[i].orderID == orderID)
					{
						return containers[i].ComputePriceForId(levelID);
					}
				}
			}
			
			return 0;
		}
		
		public float GetPrice(int orderID)
		{
			if (orderID > 0)
			{
				for (int i=0; i < containers.Length; i++)
				{
					if (containers[i].orderID == orderID)
					{
						return containers[i].price;
					}
				}
			}
			
			return 0;
		}

		public int GetIngredientsNum(int orderID)
		{
			if (orderID > 0)
			{
				for (int i=0; i < containers.Length; i++)
				{
					if (containers[i].orderID == orderID)
					{
						return containers[i].ingredients.Length;
					}
				}
			}
			
			return 0;
		}

		public void UpdateFoodCurrentPrice()
		{
			for (int i=0; i < containers.Length; i++)
			{
				containers[i].UpdatePrice();
			}	
		}
		
		/// <summary>
		/// The same id goes to every container, not only to one matching it.
		/// </summary>
		public void UpdateFoodPrice(int id)
		{
			for (int i=0; i < containers.Length; i++)
			{
				containers[i].UpdatePrice(id);
			}	
		}

		public static BMFoodPrefabs GetFood()
		{
			return instance;
		}
	}
}
