/*
 * Describes one dish or food item by its ingredient list. The price is the sum of the ingredient
 * prices, either at a given level id or at their current levels. The item counts as available only
 * if every ingredient is available. The compare methods match ingredient multisets, optionally
 * requiring equal state. Awake records the original x scale so GetScale can return it later.
 */
using UnityEngine;

namespace GalleNo.PizzaManager
{
	public class PMFoodContainer : MonoBehaviour {
		public string name;  
		public int orderID;
		public bool canOrder;
		public float price;
		public int state;
		public PMIngredient[] ingredients;

		private float defaultScale;

		void Awake ()
		{
			// Only the x component of the scale is recorded.
			defaultScale = this.gameObject.transform.localScale.x;
		}

		public void UpdatePrice(int id)
		{
			price = 0f;
			for(int i=0; i<ingredients.Length; i++)
			{
				price += PMIngredients.GetPrice(ingredients[i], id);
			}
		}

		public void UpdatePrice()
		{
			price = 0f;
			for(int i=0; i<ingredients.Length; i++)
			{
				price += PMIngredients.GetCurrentPrice(ingredients[i]);
			}
		}

		public float GetScale()
		{
			return defaultScale;
		}

		public bool IsAvailable()
		{
			int length = ingredients.Length;
			for(int i=0; i<length; i++)
			{
				if(!PMIngredients.IsAvailable(ingredients[i]))
				{
					return false;
				}
			}
			return true;
		}

		public bool FindIngredient(PMIngredient type)
		{
			for(int i=0; i<ingredients.Length;i++)
			{
				if (ingredients[i] == type)
				{
					return true;
				}
			}
			return false;
		}

		public bool CompareIngredients(PMFoodContainer container)
		{
			return CompareIngredients(container, true);
		}

		/// <summary>
		/// Compares the given state with this item's own state, then compares the ingredients
		/// without checking the other item's state.
		/// </summary>
		public bool CompareIngredientsAndState(PMFoodContainer container, int state)
		{
			if(state !=this.state)
				return false;
			return CompareIngredients(container, false);
		}

		/// <summary>
		/// Tests multiset equality of the two ingredient lists, regardless of order. [Pastry,
		/// Juice, Juice] matches [Juice, Pastry, Juice] but not [Pastry, Pastry, Juice], because
		/// the second Juice finds no unused match.
		/// </summary>
		public bool CompareIngredients(PMFoodContainer container, bool checkState)
		{
			if(checkState)
			{
				if(container.state != state)
					return false;
			}
			int len1 = ingredients.Length;
			int len2 = container.ingredients.Length;
			if(len2 == len1)
			{
				// Marking matched slots ensures each ingredient of the other item is used only
				// once, which is how duplicates are counted.
				bool[] isAvailable = new bool[len1];
				for(int i=0; i<len1; i++)
				{
					bool foundNew = false;
					for(int j=0; j<len1; j++)
					{
						if(!isAvailable[j])
						{
							if(ingredients[i]==container.ingredients[j])
							{
								isAvailable[j] = true;
								foundNew = true;
								break;
							}
						}
					}
					if(!foundNew)
						return false;
				}
				return true;
			}
			return false;
		}

		public bool CompareSimilarIngredients(PMFoodContainer container)
		{
			return CompareSimilarIngredients(container, true);
		}

		/// <summary>
		/// Succeeds when every ingredient here can be matched to a distinct ingredient of the other
		/// item, which may have extras. [Pastry] is similar to [Pastry, Juice], but not the
		/// reverse; an empty list always succeeds.
		/// </summary>
		public bool CompareSimilarIngredients(PMFoodContainer container, bool checkState)
		{
			if(checkState)
			{
				if(container.state != state)
					return false;
			}
			int len1 = ingredients.Length;
			int len2 = container.ingredients.Length;
			bool[] isAvailable = new bool[len2];
			for(int i=0; i<len1; i++)
			{
				bool foundNew = false;
				for(int j=0; j<len2; j++)
				{
					if(!isAvailable[j])
					{
						if(ingredients[i]==container.ingredients[j])
						{
							isAvailable[j] = true;
							foundNew = true;
							break;
						}
					}
				}
				if(!foundNew)
					return false;
			}
			return true;
		}
	}
}
