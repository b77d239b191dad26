/*
 * A fruit salad being made or ordered: up to three fruits and at most one topping, each drawn as a
 * sprite layer of a prefab instance above the bowl. CreateEmpty builds the layers, and Create then
 * fills them from an order descriptor. A construction site checks each drop with
 * CanPlaceIngredient and applies it with AddIngredient or AddTopping. CompareIngredients matches
 * two salads regardless of fruit order, IsOrderCompatible checks whether a salad in progress can
 * still become a given descriptor, and ComputePrice sums current prices. Every descriptor comes
 * from FruitSaladIngredientManager.Instance, which must exist first.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    public class FruitSaladOrder : BaseOrder
    {
        /// <summary>
        /// This value also sizes FruitSaladOrderDescriptor.Ingredients, so orders and descriptors
        /// agree on three fruit slots.
        /// </summary>
        public const int MaxIngredientsCount = 3;

        /// <summary>
        /// Filled from index 0 up to m_IngredientsCount; the later slots stay null.
        /// </summary>
        private FruitSaladIngredientDescriptor[] m_Ingredients = new FruitSaladIngredientDescriptor[MaxIngredientsCount];

        private int m_IngredientsCount = 0;

        /// <summary>
        /// Stays null until a topping is added; AddTopping refuses a second one.
        /// </summary>
        private FruitSaladToppingIngredientDescriptor m_Topping;

        /// <summary>
        /// Set by CreateEmpty; AddIngredient and AddTopping index into it, so they need an order
        /// built there.
        /// </summary>
        private SpriteRenderer[] m_Layers;

        /// <summary>
        /// AddComponent runs this parameterless constructor, which fixes OrderType to FruitSalad.
        /// </summary>
        public FruitSaladOrder()
            : base(OrderType.FruitSalad)
        {
        }

        /// <summary>
        /// Fruit slots or a topping equal to None are skipped, because the Add methods refuse None;
        /// duplicate fruits in the descriptor are not filtered here.
        /// </summary>
        public static GameObject Create(GameObject prefab, int sortingOrder, FruitSaladOrderDescriptor descriptor, bool isPrototype)
        {
            GameObject order = CreateEmpty(prefab, sortingOrder);
            var fruitSaladOrder = order.GetComponent<FruitSaladOrder>();
            fruitSaladOrder.IsPrototype = isPrototype;
            for (int i = 0; i < descriptor.Ingredients.Length; ++i)
            {
                fruitSaladOrder.AddIngredient(descriptor.Ingredients[i]);
            }
            fruitSaladOrder.AddTopping(descriptor.Topping);

            return order;
        }

        /// <summary>
        /// A bare GameObject carries the order component, with the prefab instance as a child
        /// placed at the parent's origin with unit scale.
        /// </summary>
        public static GameObject CreateEmpty(GameObject prefab, int sortingOrder)
        {
            GameObject order = new GameObject();
            var fruitSaladOrder = order.AddComponent<FruitSaladOrder>();

            GameObject prefabInstance = GameObject.Instantiate(prefab);
            prefabInstance.transform.parent = order.transform;
            prefabInstance.transform.localPosition = Vector3.zero;
            prefabInstance.transform.localScale = Vector3.one;
            // This sets world rotation; the new parent is unrotated, so the result equals an
            // identity local rotation.
            prefabInstance.transform.rotation = Quaternion.identity;

            // The bowl first, then one layer for each fruit, then the topping.
            fruitSaladOrder.m_Layers = prefabInstance.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < fruitSaladOrder.m_Layers.Length; ++i)
            {
                // Layers stack upward from sortingOrder: with sortingOrder 10 and five renderers,
                // the bowl gets 10 and the last layer gets 14.
                fruitSaladOrder.m_Layers[i].sortingOrder = sortingOrder + i;
                // Only the bowl is visible at first.
                if (i > 0)
                {
                    fruitSaladOrder.m_Layers[i].gameObject.SetActive(false);
                }
            }
            fruitSaladOrder.SortingOrder = sortingOrder;

            return order;
        }

        /// <summary>
        /// Returns false for None or for a fourth fruit. Duplicates are not refused here; only
        /// CanPlaceIngredient refuses them.
        /// </summary>
        public bool AddIngredient(FruitSaladIngredient ingredient)
        {
            var descriptor = FruitSaladIngredientManager.Instance.GetDescriptor(ingredient);
            if (descriptor == null || m_IngredientsCount >= MaxIngredientsCount)
            {
                return false;
            }

            // Post-increment: the first fruit gets index 0, and the count becomes 1.
            int index = m_IngredientsCount++;
            m_Ingredients[index] = descriptor;
            // The fruit is recorded even when no layer is left for it. Layer index + 1 is used
            // only if it is not the last renderer, which belongs to the topping. With five
            // renderers, fruit index 2 uses layer 3, since 2 + 2 < 5.
            if (index + 2 < m_Layers.Length)
            {
                // The slot index, from 0 to 2, is what gets passed to GetSpriteForLevel.
                m_Layers[index + 1].sprite = descriptor.GetSpriteForLevel(index);
                m_Layers[index + 1].gameObject.SetActive(true);
            }

            return true;
        }

        /// <summary>
        /// Fails for None or when a topping is already set. No fruit is required here; that rule
        /// lives in CanPlaceIngredient.
        /// </summary>
        public bool AddTopping(FruitSaladToppingIngredient topping)
        {
            var descriptor = FruitSaladIngredientManager.Instance.GetDescriptor(topping);
            if (descriptor == null || m_Topping != null)
            {
                return false;
            }

            m_Topping = descriptor;
            // The topping always uses the last renderer.
            var layer = m_Layers[m_Layers.Length - 1];
            layer.sprite = descriptor.DefaultSprite;
            layer.gameObject.SetActive(true);

            return true;
        }

        /// <summary>
        /// Toppings are checked first and accepted only when none is set and at least one fruit is
        /// in. Any other object must be a fruit drop, which is refused when three fruits are in or
        /// when the same fruit is already present.
        /// </summary>
        public override bool CanPlaceIngredient(GameObject gameObject)
        {
            var dropTopping = gameObject.GetComponent<FruitSaladToppingIngredientDropObject>();
            if (dropTopping != null)
            {
                return m_Topping == null && m_IngredientsCount > 0;
            }

            var dropIngredient = gameObject.GetComponent<FruitSaladIngredientDropObject>();
            if (dropIngredient == null || m_IngredientsCount >= MaxIngredientsCount)
            {
                return false;
            }

            for (int i = 0; i < m_IngredientsCount; ++i)
            {
                if (m_Ingredients[i].Ingredient == dropIngredient.Ingredient)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// preserveOrder is not used. Descriptors are compared by reference, which works because
        /// the manager holds one descriptor per ingredient.
        /// </summary>
        public override bool CompareIngredients(BaseOrder order, bool preserveOrder)
        {
            if (order.OrderType != OrderType)
            {
                return false;
            }

            var candidate = (FruitSaladOrder)order;
            if (candidate.m_IngredientsCount != m_IngredientsCount || candidate.m_Topping != m_Topping)
            {
                return false;
            }

            // Since counts match, [Kiwi, Banana] equals [Banana, Kiwi]; IndexOf also scans the
            // null tail slots, but the fruits being searched for are never null.
            for (int i = 0; i < m_IngredientsCount; ++i)
            {
                // The fruits of a salad may go in in any order.
                if (System.Array.IndexOf(candidate.m_Ingredients, m_Ingredients[i]) < 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// An empty bowl is never available; otherwise every fruit, and the topping if one is set,
        /// must be available.
        /// </summary>
        public override bool IsAvailable()
        {
            for (int i = 0; i < m_IngredientsCount; ++i)
            {
                if (!m_Ingredients[i].IsAvailable)
                {
                    return false;
                }
            }

            return m_IngredientsCount > 0 && (m_Topping == null || m_Topping.IsAvailable);
        }

        protected override void SetSortingLayerImpl(string layerName)
        {
            for (int i = 0; i < m_Layers.Length; ++i)
            {
                m_Layers[i].sortingLayerName = layerName;
            }
        }

        /// <summary>
        /// Each Price is truncated to int before it is added: prices 1.5 and 2.5 with a 0.9 topping
        /// give 1 + 2 + 0 = 3.
        /// </summary>
        public override int ComputePrice()
        {
            int price = 0;
            for (int i = 0; i < m_IngredientsCount; ++i)
            {
                price += (int)m_Ingredients[i].Price;
            }
            if (m_Topping != null)
            {
                price += (int)m_Topping.Price;
            }

            return price;
        }

        /// <summary>
        /// Checks that the salad so far is a subset of the descriptor: a topping, if set, must
        /// match, and every fruit must appear in the descriptor. An empty bowl is compatible with
        /// any descriptor.
        /// </summary>
        public bool IsOrderCompatible(FruitSaladOrderDescriptor descriptor)
        {
            if (m_Topping != null && m_Topping.Ingredient != descriptor.Topping)
            {
                return false;
            }

            for (int i = 0; i < m_IngredientsCount; ++i)
            {
                if (!descriptor.HasIngredient(m_Ingredients[i].Ingredient))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
