/*
 * Keeps a static reference to the first PMFoodPrefabs that wakes and caches the PMFoodContainer of
 * each dish prefab. Lookups by orderID scan the cache linearly; an ID of zero or below, or one
 * that matches nothing, yields 0. The price updates forward to every cached container, using
 * either a given level id or current levels.
 */
using UnityEngine;

namespace GalleNo.PizzaManager
{
	public class PMFoodPrefabs : MonoBehaviour {
		public GameObject[] dishes;
		private PMFoodContainer[] containers;
		private static PMFoodPrefabs instance;
		// Use this for initialization
		void Awake () {
			// A later instance does not replace the stored one, but it still builds its own cache.
			if(instance==null)
			{
				instance = this;
			}
			containers = new PMFoodContainer[dishes.Length];
			for(int i=0; i<dishes.Length; i++)
			{
				containers[i] = dishes[i].GetComponent<PMFoodContainer>();
			}
		}

		public float GetPrice(int orderID)
		{
			if(orderID>0)
			{
				for(int i=0; i<containers.Length; i++)
				{
					if(containers[i].orderID == orderID)
						return containers[i].price;
				}
			}
			return 0f;
		}

		public int GetIngredientsNum(int orderID)
		{
			if(orderID>0)
			{
				for(int i=0; i<containers.Length; i++)
				{
					if(containers[i].orderID == orderID)
						return containers[i].ingredients.Length;
				}
			}
			return 0;
		}

		public void UpdateFoodCurrentPrice()
		{
			for(int i=0;i<containers.Length; i++)
			{
				containers[i].UpdatePrice();
			}
		}

		public void UpdateFoodPrice(int id)
		{
			for(int i=0;i<containers.Length; i++)
			{
				containers[i].UpdatePrice(id);
			}
		}

		/// <summary>
		/// Returns null until some instance has run Awake.
		/// </summary>
		public static PMFoodPrefabs GetFood()
		{
			return instance;
		}
	}
}
