/*
 * A dish or food component: it holds its ingredient list, an order id, a state and a price
 * computed from ingredient prices. It can check that every ingredient is available, and it
 * compares its ingredients with another container. Two comparison rules exist: exact multiset
 * equality and multiset containment, each with an optional state check.
 */
using UnityEngine;

namespace GalleNo.SushiManager
{
	public class BMFoodContainer : MonoBehaviour 
	{
		public string name;
		public int orderID;
		public bool canOrder;
		public float price;

		public int state;
		public BMIngredient[] ingredients;

        [HideInInspector]
        public bool isUnlocked = true;

        public string putSoundName = string.Empty;

        /// <summary>
        /// Captured in Awake from the x scale, before anything else rescales the object.
        /// </summary>
        private float defaultScale;

        void Awake()
        {
            defaultScale = gameObject.transform.localScale.x;
        }

		public void UpdatePrice(int id)
		{
            price = ComputePriceForId(id);
        }

        /// <summary>
        /// Sums the ingredient prices at a given level without storing the total; with rice at 2
        /// and salmon at 3, this gives 5.
        /// </summary>
        internal float ComputePriceForId(int level)
        {
            float tPrice = 0.0f;
            for (int i = 0; i < ingredients.Length; ++i)
            {
                tPrice += BMIngredients.GetPrice(ingredients[i], level);
            }
            return tPrice;
        }

        /// <summary>
        /// Same sum as ComputePriceForId, but using each ingredient's current price, and it
        /// overwrites price.
        /// </summary>
        public void UpdatePrice()
		{
			price = 0.0f;

            for (int i = 0; i < ingredients.Length; ++i)
            {
                price += BMIngredients.GetCurrentPrice(ingredients[i]);
            }
        }

        public float GetScale()
        {
            return defaultScale;
        }

        /// <summary>
        /// Every ingredient must be available; a dish with no ingredients counts as available.
        /// </summary>
        public bool IsAvailable()
		{
            for (int ii = 0, size = ingredients.Length; ii < size; ++ii)
            {
                if (!BMIngredients.IsAvailable(ingredients[ii]))
                {
                    return false;
                }
            }
			
			return true;
		}

		public bool FindIngredient(BMIngredient type)
		{
            for (int i = 0; i < ingredients.Length; ++i)
            {
                if (ingredients[i] == type)
                {
					return true;
				}
			}
			return false;
		}
		
		public bool CompareIngredients(BMFoodContainer container)
		{
			return CompareIngredients(container, true);
		}
		
		/// <summary>
		/// Compares the given state with this container's own state, not the other container's,
		/// then compares ingredients without a further state check.
		/// </summary>
		public bool CompareIngredientsAndState (BMFoodContainer container, int state)
		{
			if(state != this.state)
				return false;

			return CompareIngredients(container, false);
		}
		
		public bool CompareIngredients(BMFoodContainer container, bool checkState)
		{
			if(checkState && container.state != state)
				return false;
			
			int ingredientsSize = this.ingredients.Length;
			// Equal lengths plus each ingredient matching a distinct unused slot make this a
			// multiset match; [Rice, Rice, Salmon] against [Rice, Salmon, Salmon] fails on the
			// second Rice.
			if(container.ingredients.Length == ingredientsSize)
			{
				bool[] tempContainersCheck = new bool [ingredientsSize];
				
				for(int i = 0 ; i < ingredientsSize; ++i)
				{
					bool isEqual = false;
					for(int j = 0 ; j < ingredientsSize; ++j)
					{
						if(!tempContainersCheck[j] && ingredients[i] == container.ingredients[j])
						{
							tempContainersCheck[j] = true;
							isEqual = true;					
							break;
						}
					}
					
					if(!isEqual)
					{
						return false;
					}
				}
				
				return true;
			}
			return false;
		}
		
		public bool CompareSimilarIngredients(BMFoodContainer container)
		{
			return CompareSimilarIngredients(container, true);
		}					

		/// <summary>
		/// Containment rather than equality: each of this dish's ingredients needs its own match in
		/// the container, which may hold extras, so [Rice] matches [Rice, Salmon] but not the other
		/// way round.
		/// </summary>
		public bool CompareSimilarIngredients(BMFoodContainer container, bool checkState)
		{
			if(checkState && container.state != state)
				return false;

			int ingredientsSize = this.ingredients.Length;
			int containerSize = container.ingredients.Length;
			bool[] containersCheck = new bool [containerSize];
			
			for(int i = 0 ; i < ingredientsSize; ++i)
			{
				bool isEqual = false;
				for(int j = 0 ; j < containerSize; ++j)
				{
					if(!containersCheck[j] && ingredients[i] == container.ingredients[j])
					{
						containersCheck[j] = true;
						isEqual = true;					
						break;
					}
				}
				
				if(!isEqual)
				{
					return false;
				}
			}
			
			return true;
		}				
    }
}
