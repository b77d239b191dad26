/*
 * Keeps a menu of dish prefabs, each paired with its BMFoodContainer, and answers lookups by order
 * ID, by ingredients or by ingredients and state. Awake builds the parallel containers array.
 * Later calls rely on each index matching dishes. UpdateAvailableDishes refreshes ingredient
 * availability and caches the count that GetAvailableSize returns.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.BreakfastManager
{
	public class BMMenuCard : MonoBehaviour
	{
		//****VARIABLES

		public GameObject[] dishes;/*A list of dishes that player can get by ordering*/

		/// <summary>
		/// Same length and order as dishes, so one index addresses both.
		/// </summary>
		BMFoodContainer[] containers;

		int availableSize;

		void Awake()
		{
			containers = new BMFoodContainer[dishes.Length];
			for(int i=0; i<dishes.Length; i++)
			{
				containers[i] = dishes[i].GetComponent<BMFoodContainer>();
			}
		}

		public void UpdateAvailableDishes()
		{
			// Refreshes ingredient availability first, so that IsAvailable sees current stock when
			// counting.
			BMIngredients.UpdateAvailable();
			availableSize = 0;
			for(int i=0; i<dishes.Length; i++)
			{
				if(IsAvailable(i))
					availableSize ++;	
			}
		}

        public void UpdateFoodCurrentPrice()
        {
            for(int i=0; i<containers.Length; i++)
                containers[i].UpdatePrice();
        }

        public void UpdateFoodPrice(int id)
        {
            for (int i = 0; i < containers.Length; i++)
                containers[i].UpdatePrice(id);
        }

		/// <summary>
		/// IDs of 0 or less give null. In the customer version, a matching container flagged
		/// customerVersion wins. Otherwise it falls back to the last match found, and null if there
		/// is no match.
		/// </summary>
		public GameObject GetDish(int orderID, bool customerVersion)
		{
			if(orderID > 0)
			{
				int temp = -1;
				for(int i=0; i<containers.Length; i++)
				{
					if(containers[i].orderID == orderID)
					{
						if(customerVersion)
						{
							temp = i;
							if(containers[i].customerVersion)
								return dishes[i];
						}
						else
							return dishes[i];
					}
				}	
				if(temp >= 0)
					return dishes[temp];
			}
			return null;
		}

		/// <summary>
		/// Returns a new instance of the first dish whose ingredients match. The caller owns it.
		/// </summary>
		public GameObject FindDish(BMFoodContainer temp)
		{
			int size = containers.Length;
			for(int i=0; i<size; i++)
			{
				if(dishes[i] != null)
				{						
					if(containers[i].CompareIngredients(temp))
					{
                        return GameObject.Instantiate(dishes[i]);
					}
				}
			}
            return null;
		}

        public GameObject FindDishState(BMFoodContainer temp, int state)
        {
            int size = containers.Length;
            for (int i = 0; i < size; i++)
            {
                if (dishes[i] != null)
                {
                    if (containers[i].CompareIngredientsAndState(temp, state))
                    {
                        return GameObject.Instantiate(dishes[i]);
                    }
                }
            }
            return null;
        }

		/// <summary>
		/// A dish counts as available only if it is orderable and its container reports it
		/// available.
		/// </summary>
		public bool IsAvailable(int id)
		{
			if(containers[id].canOrder && containers[id].IsAvailable())
				return true;
			return false;
		}

		public int GetAvailableSize()
		{
			return availableSize;
		}
	}
}
