/*
 * Loads every dish prefab under a Resources folder into an array of BMFoodContainer components,
 * and answers price and ingredient-count lookups by order ID through a static accessor. Each
 * lookup scans the array in order and returns the first container whose orderID matches, so Awake
 * must have run before any query.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
	public class BMFoodPrefabs : MonoBehaviour
	{
		private static BMFoodPrefabs instance;

		public string dishesPath;

		internal BMFoodContainer[] containers;
		
		public BMFoodPrefabs()
		{
		}

		// Use this for initialization
		void Awake() 
		{
			// Only the first instance is kept for GetFood, but every instance still loads its own
			// containers below.
			if(instance == null) {
				instance = this;
			}

			// The path is relative to a Resources folder; a prefab without BMFoodContainer leaves
			// a null entry in containers.
			GameObject[] dishes = Resources.LoadAll<GameObject> (dishesPath);

			Debug.Log ("All Dishes: " + dishes.Length);
			containers = new BMFoodContainer[dishes.Length];

			for (int i = 0; i < dishes.Length; i++) {
				containers[i] = dishes[i].GetComponent<BMFoodContainer>();
			}
		}

		internal float ComputePrice(int orderID, int levelID)
		{
			// IDs of zero or below yield 0 without any search, and so do IDs that match no dish.
			if(orderID > 0) {
				for(int i = 0; i < containers.Length; i++) {
					if(containers[i].orderID == orderID) {
						return containers[i].ComputePriceForId(levelID);
					}
				}
			}

			return 0.0f;
		}

		public float GetPrice(int orderID)
		{
			if(orderID > 0) {
				for(int i = 0; i < containers.Length; i++) {
					if(containers[i].orderID == orderID) {
						return containers[i].price;
					}
				}
			}
			
			return 0.0f;
		}

		public int GetIngredientsNum(int orderID)
		{
			if(orderID > 0) {
				for(int i = 0; i < containers.Length; i++) {
					if(containers[i].orderID == orderID) {
						return containers[i].ingredients.Length;
					}
				}
			}
			
			return 0;
		}

		public void UpdateFoodCurrentPrice()
		{
			for(int i = 0; i < containers.Length; i++) {
				containers[i].UpdatePrice();
			}
		}

		public void UpdateFoodPrice(int id)
		{
			for(int i = 0; i < containers.Length; i++) {
				containers[i].UpdatePrice(id);
			}
		}

		public static BMFoodPrefabs GetFood()
		{
			return instance;
		}

	}
}
