/*
 * Describes one dish or piece of food as a list of ingredients plus a state value. It derives a
 * price from the ingredient prices and compares ingredient lists, either for an exact match or for
 * inclusion.
 */
using UnityEngine;

namespace GalleNo.BurgerManager {
	public class BMFoodContainer : MonoBehaviour {

        public string name;
		public int orderID;
        public bool canOrder = false;
        public float price;
		public int state = 0;
		public BMIngredient[] ingredients;

		private float defaultScale;

		/// <summary>
		/// Saves the starting X scale so GetScale can return it after the object has been rescaled.
		/// </summary>
		void Awake () {
			defaultScale = this.gameObject.transform.localScale.x;
		}

        public void UpdatePrice(int id){
            price = ComputePriceForId(id);
        }

		/// <summary>
		/// Adds the price of each ingredient at the given level, counting repeated ingredients
		/// again.
		/// </summary>
		internal float ComputePriceForId(int level){
			float newPrice = 0;
			for (int i = 0; i < ingredients.Length; i++) {
				newPrice += BMIngredients.GetPrice (ingredients [i], level);
			}
			return newPrice;
		}

		public void UpdatePrice(){
			price = 0;
			for (int i = 0; i < ingredients.Length; i++) {
				price += BMIngredients.GetCurrentPrice (ingredients [i]);
			}
        }

        public float GetScale(){
			return defaultScale;
		}

		/// <summary>
		/// An empty ingredient list counts as available.
		/// </summary>
		public bool IsAvailable(){
			for (int i = 0, count = ingredients.Length; i < count; i++) {
				if (!BMIngredients.IsAvailable (ingredients [i])) {
					return false;
				}
			}
			return true;
		}

		public bool FindIngredient(BMIngredient type){
			for (int i = 0; i < ingredients.Length; i++) {
				if (ingredients [i] == type) {
					return true;
				}
			}
			return false;
		}

		public bool CompareIngredients(BMFoodContainer container){
			return CompareIngredients (container, true);
		}

		/// <summary>
		/// Tests the state argument against this object's state, not the container's, and then
		/// compares ingredients without a state check.
		/// </summary>
		public bool CompareIngredientsAndState(BMFoodContainer container, int state){
			if (state != this.state) {
				return false;
			}
			return CompareIngredients (container, false);
		}

		/// <summary>
		/// Multiset equality: the lengths must match and each ingredient must claim a different
		/// unused match. [A, A, B] against [A, B, B] fails because the second A finds no free
		/// match.
		/// </summary>
		public bool CompareIngredients(BMFoodContainer container, bool checkState){
			if (checkState && container.state != state) {
				return false;
			}
			int size = ingredients.Length;
			if (container.ingredients.Length == size) {
				bool[] checkIngredient = new bool[size];
				for (int i = 0; i < size; i++) {
					bool haveIngredient = false;
					for(int j=0; j<size; j++){
						if(!checkIngredient[j] && ingredients[i] == container.ingredients[j]){
							checkIngredient[j] = true;
							haveIngredient = true;
							break;
						}
					}
					if(!haveIngredient){
						return false;
					}
				}
				return true;
			}
			return false;
		}

		public bool CompareSimilarIngredients(BMFoodContainer container){
			return CompareSimilarIngredients (container, true);
		}

		/// <summary>
		/// Multiset inclusion: every ingredient here, with its repeats, must appear in the
		/// container, which may hold extras. [A] against [A, B] passes, and an empty list always
		/// passes.
		/// </summary>
		public bool CompareSimilarIngredients(BMFoodContainer container, bool checkState){
			if (checkState && container.state != state) {
				return false;
			}
			int size = ingredients.Length;
			int sizeIn = container.ingredients.Length;
			bool[] checkIngredient = new bool[sizeIn];
			for (int i = 0; i < size; i++) {
				bool haveIngredient = false;
				for(int j=0; j<sizeIn; j++){
					if(!checkIngredient[j] && ingredients[i] == container.ingredients[j]){
						checkIngredient[j] = true;
						haveIngredient = true;
						break;
					}
				}
				if(!haveIngredient){
					return false;
				}
			}
			return true;
		}
	}
}
