/*
 * Unity component that holds the menu's dish prefabs and the PMFoodContainer on each, and answers
 * lookups by order ID or by ingredient match. Awake fills containers index for index with dishes,
 * so dishes must be assigned before Awake. Ingredient-based finds return a new instance of the
 * dish, while GetDish returns the stored object itself.
 */
using UnityEngine;

namespace GalleNo.PizzaManager{
	public class PMMenuCard : MonoBehaviour {
		public GameObject[] dishes;
		private PMFoodContainer[] containers;
		private int availableSize = 0;
		void Awake () {
			containers = new PMFoodContainer[dishes.Length];
			for(int i=0; i<dishes.Length; ++i){
				containers[i] = dishes[i].GetComponent<PMFoodContainer>();
			}
		}

		/// <summary>
		/// Refreshes PMIngredients' availability first so that IsAvailable sees current data, then
		/// counts the dishes that are both orderable and available.
		/// </summary>
		public void UpdateAvailableDishes()
		{
			PMIngredients.UpdateAvailable();
			availableSize = 0;
			for (int i = 0; i < dishes.Length; ++i) {
				if (IsAvailable (i)) {
					availableSize++;	
				} 
			}
		}
		
		public void UpdateFoodCurrentPrice () {
			for (int i = 0; i < containers.Length; ++i) {
				containers[i].UpdatePrice();
			}	
		}
		
		public void UpdateFoodPrice (int id) {
			for (int i = 0; i < containers.Length; i++) {
				containers[i].UpdatePrice(id);
			}	
		}
		
		/// <summary>
		/// An ID of zero or below returns null; otherwise the first container with a matching
		/// orderID wins.
		/// </summary>
		public GameObject GetDish (int orderID) {
			if(orderID > 0){
				for (int i = 0; i < containers.Length; i++) {
					if(containers[i].orderID == orderID)
					{
						return dishes[i];
					}	
				}
			}
			
			return null;
		}
		
		public GameObject FindDish (PMFoodContainer temp) {
			int size = containers.Length;
			for (int i = 0; i < size; i++) {
				if (dishes[i]!=null)
				{ 
					if (containers[i].CompareIngredients(temp)) return GameObject.Instantiate(dishes[i]);
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Same first-match search as FindDish, but the comparison also takes the given state into
		/// account.
		/// </summary>
		public GameObject FindDishState (PMFoodContainer temp, int state) {
			int size = containers.Length;
			for (int i = 0; i < size; i++) {
				if (dishes[i]!=null)
				{ 
					if (containers[i].CompareIngredientsAndState(temp, state)) return GameObject.Instantiate(dishes[i]);
				}
			}
			
			return null;
		}


		public bool IsAvailable(int id){
			if ( containers[id].canOrder && containers[id].IsAvailable() ) return true;
			return false;
		}
		
		public int GetAvailableSize(){
			return availableSize;
		}
	}
}
