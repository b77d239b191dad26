/*
 * Describes a dish as a set of ingredients plus a state, derives its price from ingredient prices,
 * and compares dishes as ingredient multisets, either exactly or as a subset.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
public class BMFoodContainer : MonoBehaviour
{
	public string name;				// Can be removed. Was used when names were chaotic
	public int orderID;				// Can be reused as staticID
	public bool canOrder;	
	public bool customerVersion;

	public float price;
	public int state;				// 0 - regular  1 - burnt
	public BMIngredient[] ingredients;

	float defaultScale;

	void Awake()
	{
		// Only the x scale is kept, and GetScale returns it.
		defaultScale = gameObject.transform.localScale.x;
	}

	public void UpdatePrice(int id)
	{
		price = ComputePriceForId(id);
	}

	/// <summary>
	/// Price at a given level is the sum of ingredient prices at that level, counting repeated
	/// ingredients each time.
	/// </summary>
	internal float ComputePriceForId(int level)
	{
		float value = 0;
		for (int i = 0; i < ingredients.Length; ++i)
			value += BMIngredients.GetPrice(ingredients[i], level);
		return value;
	}

	public void UpdatePrice()
	{
		price = 0;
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
	/// True only when every ingredient is available, and true for a dish with no ingredients.
	/// </summary>
	public bool IsAvailable()
	{
		int size = ingredients.Length;
		for (int i = 0; i < size; ++i)
			if (!BMIngredients.IsAvailable(ingredients[i]))
				return false;

		return true; 
	}



	public bool FindIngredient(BMIngredient type)
	{
		for (int i = 0; i < ingredients.Length; ++i)
            if (ingredients[i] == type)
				return true;
		return false;
	}

	public bool CompareIngredients(BMFoodContainer container)
	{ 
		return CompareIngredients(container, true);
	}

	/// <summary>
	/// The passed state is checked against this dish's state, not the container's.
	/// </summary>
	public bool CompareIngredientsAndState(BMFoodContainer container, int state)
    {
		if (state!=this.state)
        {
			return false;
        }
		return CompareIngredients(container,false);
	}

	/// <summary>
	/// Exact multiset match: lengths must agree and each ingredient claims a distinct unused slot,
	/// so [Egg, Egg, Toast] against [Egg, Toast, Toast] fails on the second Egg.
	/// </summary>
	public bool CompareIngredients(BMFoodContainer container, bool checkState)
	{
		if (checkState && container.state != state) return false;

		int size = ingredients.Length;

        if (container.ingredients.Length==size)
        {
			bool[] checkList = new bool[size];
            for (int i = 0; i < size; i++)
            {
				bool found = false;
                for (int j=0;j< size; j++)
                {
					if (!checkList[j] && ingredients[i] == container.ingredients[j])
                    {
						checkList[j]=true;
						found = true;
						break;
                    }
                }

				if (!found)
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
	/// Passes when this dish's ingredients fit within the container's, each using a distinct slot;
	/// extra container ingredients are allowed and a dish with no ingredients always passes.
	/// </summary>
	public bool CompareSimilarIngredients(BMFoodContainer container, bool checkState)
    {
		if (checkState && container.state != state) return false;

		int size = ingredients.Length;
		int sizeContainer = container.ingredients.Length;
		bool[] checkList = new bool[sizeContainer];
		for (int i = 0; i < size; i++)
		{
			bool found = false;
			for (int j = 0; j < sizeContainer; j++)
			{
				if (!checkList[j] && ingredients[i] == container.ingredients[j])
				{
					checkList[j] = true;
					found = true;
					break;
				}
			}

			if (!found)
			{
				return false;
			}
		}
		return true;
	}

}
}
