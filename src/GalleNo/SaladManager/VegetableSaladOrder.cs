/*
 * Builds and draws a vegetable salad in a glass: one base ingredient plus up to three toppings.
 * Each item is stored as a descriptor and drawn by switching sprites on a child visual copied from
 * a prefab. Create fills the glass from an order descriptor, while CreateEmpty leaves it for the
 * player to fill one drop at a time. Each topping add re-sorts the toppings by ingredient and
 * redraws the layers, so two glasses holding the same items end up with matching arrays. A base
 * must be set before any topping is accepted, which is why BuildOrder adds it first.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    public class VegetableSaladOrder : BaseOrder
    {
        public const int MaxIngredientsCount = 3; // the maximum number of ingredients (excluding the base ingredient)

        /// <summary>
        /// Null until a base is added; while it is null the empty-glass sprite stays visible and
        /// toppings are refused.
        /// </summary>
        private VegetableSaladBaseIngredientDescriptor m_BaseIngredient;

        /// <summary>
        /// Slots fill from the front, and UpdateIngredientSprites re-sorts them by ingredient with
        /// nulls last after each add.
        /// </summary>
        private VegetableSaladIngredientDescriptor[] m_Ingredients = new VegetableSaladIngredientDescriptor[MaxIngredientsCount];

        /// <summary>
        /// Number of filled topping slots, from 0 to MaxIngredientsCount; it also picks the sprite
        /// layout used for drawing.
        /// </summary>
        private int m_IngredientsCount = 0;

        /// <summary>
        /// Visual child created in CopyPrefab. It must exist before any AddIngredient call, because
        /// those calls write its sprites.
        /// </summary>
        private VegetableSaladOrderPrefabDescriptor m_Prefab;

        public VegetableSaladOrder()
            : base(OrderType.VegetableSalad)
        {

        }

        /// <summary>
        /// CopyPrefab has to run before BuildOrder, because adding ingredients writes sprites on
        /// the copied visual.
        /// </summary>
        public static GameObject Create(GameObject prefab, int sortingOrder, VegetableSaladOrderDescriptor descriptor, bool isPrototype)
        {
            GameObject order = new GameObject();
            var vegetableSaladOrder = order.AddComponent<VegetableSaladOrder>();
            vegetableSaladOrder.CopyPrefab(prefab, sortingOrder);
            vegetableSaladOrder.IsPrototype = isPrototype;
            vegetableSaladOrder.BuildOrder(descriptor);

            return order;
        }

        /// <summary>
        /// Same setup as Create, but with no ingredients added, and the order is never marked as a
        /// prototype.
        /// </summary>
        public static GameObject CreateEmpty(GameObject prefab, int sortingOrder)
        {
            GameObject order = new GameObject();
            var vegetableSaladOrder = order.AddComponent<VegetableSaladOrder>();
            vegetableSaladOrder.CopyPrefab(prefab, sortingOrder);
            vegetableSaladOrder.IsPrototype = false;

            return order;
        }
        
        /// <summary>
        /// Instantiates the visual prefab under this object at its origin with unit scale. It then
        /// hides every topping and glass layer and stacks the sprite sorting orders upward from
        /// sortingOrder.
        /// </summary>
        private void CopyPrefab(GameObject prefab, int sortingOrder)
        {
            GameObject prefabInstance = GameObject.Instantiate(prefab);
            prefabInstance.transform.parent = transform;
            prefabInstance.transform.localPosition = Vector3.zero;
            prefabInstance.transform.localScale = Vector3.one;
            prefabInstance.transform.rotation = Quaternion.identity;

            var prefabDescriptor = prefabInstance.GetComponent<VegetableSaladOrderPrefabDescriptor>();
            m_Prefab = prefabDescriptor;
            m_Prefab.MakeClean();

            this.SortingOrder = sortingOrder;
            m_Prefab.ApplyZIndex(sortingOrder);
        }
        
        /// <summary>
        /// The base goes in first, since topping adds return false while no base is set.
        /// </summary>
        private void BuildOrder(VegetableSaladOrderDescriptor descriptor)
        {
            var descriptorBase = VegetableSaladIngredientManager.Instance.GetDescriptor(descriptor.BaseIngredient);
            AddIngredient(descriptorBase);

            AddIngredients(descriptor.Ingredients);
        }

        /// <summary>
        /// Only the first base is kept; a second one returns false and leaves the glass unchanged.
        /// On success the empty glass is hidden and the back and front glass halves take the base's
        /// sprites. Toppings are sorted between those halves, so they appear inside the glass.
        /// </summary>
        public bool AddIngredient(VegetableSaladBaseIngredientDescriptor descriptor)
        {
            if (descriptor == null)
                return false;

            if(m_BaseIngredient==null)
            {
                m_BaseIngredient = descriptor;

                m_Prefab.GlassEmpty.SetActive(false);
                m_Prefab.GlassBack.GetComponent<SpriteRenderer>().sprite = descriptor.SpriteBack;
                m_Prefab.GlassBack.SetActive(true);
                m_Prefab.GlassFront.GetComponent<SpriteRenderer>().sprite = descriptor.SpriteFront;
                m_Prefab.GlassFront.SetActive(true);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns early when a base is already set, which skips the descriptor lookup.
        /// </summary>
        public bool AddIngredient(VegetableSaladBaseIngredient ingredient)
        {
            if (m_BaseIngredient != null)
                return false;

            var descriptor = VegetableSaladIngredientManager.Instance.GetDescriptor(ingredient);
            return AddIngredient(descriptor);
        }

        public bool AddIngredient(VegetableSaladIngredient ingredient)
        {
            var descriptor = VegetableSaladIngredientManager.Instance.GetDescriptor(ingredient);
            return AddIngredient(descriptor);
        }

        /// <summary>
        /// Appends at the next free slot, so once three toppings are in, further adds return false.
        /// It also returns false for a null descriptor or when no base is set yet.
        /// </summary>
        public bool AddIngredient(VegetableSaladIngredientDescriptor descriptor)
        {
            if (descriptor == null)
                return false;

            if (m_BaseIngredient == null)
                return false;

            int index = m_IngredientsCount;
            if (index >= 0 && index < m_Ingredients.Length)
            {
                m_IngredientsCount++;
                m_Ingredients[index] = descriptor;

                UpdateIngredientSprites();
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// A null sprite hides the object rather than clearing its renderer, so unused layers stay
        /// switched off.
        /// </summary>
        private static void UpdateSprite(GameObject go, Sprite sprite)
        {
            bool isNotNull = sprite != null;
            if (isNotNull)
            {
                SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                sr.sprite = sprite;
            }
            go.SetActive(isNotNull);
        }

        /// <summary>
        /// Hides every layer, then redraws from scratch. With one topping, layer 0 gets its full
        /// sprite. With two, the first goes on the bottom (layer 1) and the second on top (layer
        /// 2). With three, the bottom stays on layer 1 and the top splits into left and right
        /// (layers 3 and 4), so that layout needs at least five layers.
        /// </summary>
        private void UpdateIngredientSprites()
        {
            GameObject[] layers = m_Prefab.IngredientLayers;

            // disable them all
            for (int childIndex = 0; childIndex < layers.Length; ++childIndex)
            {
                layers[childIndex].SetActive(false);
            }

            // Sorting by ingredient moves filled slots ahead of nulls in ascending order, so slots
            // 0 to count-1 are always filled. For example, adding X and then A (with A ordered
            // before X) yields [A, X, null], which draws A at the bottom and X on top.
            System.Array.Sort(m_Ingredients, (l, r) =>
                {
                    if (r == null) return -1;
                    if (l == null) return 1;
                    return l.Ingredient.CompareTo(r.Ingredient);
                }
            );
            switch (m_IngredientsCount)
            {
                case 1:
                    UpdateSprite(layers[0], m_Ingredients[0].SpriteFull);
                    break;
                case 2:
                    UpdateSprite(layers[1], m_Ingredients[0].SpriteBottom);
                    UpdateSprite(layers[2], m_Ingredients[1].SpriteTop);

                    break;
                case 3:
                    UpdateSprite(layers[1], m_Ingredients[0].SpriteBottom);
                    UpdateSprite(layers[3], m_Ingredients[1].SpriteTopLeft);
                    UpdateSprite(layers[4], m_Ingredients[2].SpriteTopRight);

                    break;
            }
        }

        /// <summary>
        /// None entries are skipped, so a descriptor with fewer than three toppings fills only that
        /// many slots.
        /// </summary>
        public void AddIngredients(VegetableSaladIngredient[] ingredients)
        {
            for (int i = 0; i < ingredients.Length; ++i)
            {
                var ingredient = ingredients[i];
                if (ingredient != VegetableSaladIngredient.None)
                {
                    AddIngredient(ingredient);
                }
            }
        }

        /// <summary>
        /// A base drop fits only a glass with no base. A topping fits when that same ingredient is
        /// not already present, so a glass never holds duplicates. The topping limit and the need
        /// for a base are enforced later by AddIngredient, not here. Any other object is refused.
        /// </summary>
        public override bool CanPlaceIngredient(GameObject gameObject)
        {
            var dropBase = gameObject.GetComponent<VegetableSaladBaseIngredientDropObject>();
            if (dropBase != null)
            {
                return (m_BaseIngredient == null);
            }

            var dropIngredient = gameObject.GetComponent<VegetableSaladIngredientDropObject>();
            if (dropIngredient != null)
            {
                for (int i = 0; i < m_Ingredients.Length; ++i)
                {
                    var ingredient = m_Ingredients[i];
                    if (ingredient != null && ingredient.Ingredient == dropIngredient.Ingredient)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares the base and topping descriptors by reference, slot by slot. Both topping
        /// arrays are kept sorted, so glasses filled in a different sequence still match.
        /// </summary>
        public override bool CompareIngredients(BaseOrder order, bool preserveOrder)
        {
            if (order.OrderType == OrderType)
            {
                var candidate = (VegetableSaladOrder)order;

                // base vegetable must be the same
                if (m_BaseIngredient != candidate.m_BaseIngredient)
                {
                    return false;
                }

                if (preserveOrder)
                {
                    // order of ingredients must be the same
                    for (int i = 0; i < m_Ingredients.Length; ++i)
                    {
                        if (m_Ingredients[i] != candidate.m_Ingredients[i])
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    throw new System.NotImplementedException();
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when a base exists and both the base and every present topping report
        /// IsAvailable.
        /// </summary>
        public override bool IsAvailable()
        {
            if (m_BaseIngredient != null && m_BaseIngredient.IsAvailable)
            {
                for (int i = 0; i < m_Ingredients.Length; ++i)
                {
                    var ingredient = m_Ingredients[i];
                    if (ingredient != null && !ingredient.IsAvailable)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        protected override void SetSortingLayerImpl(string layerName)
        {
            m_Prefab.SetSortingLayer(layerName);
        }

        /// <summary>
        /// Sums the topping prices and the base price, converting each one to int before it is
        /// added.
        /// </summary>
        public override int ComputePrice()
        {
            int price = 0;
            for (int i = 0; i < m_Ingredients.Length; ++i)
            {
                var ingredient = m_Ingredients[i];
                if (ingredient != null)
                {
                    price += (int)ingredient.Price;
                }
            }

            if (m_BaseIngredient != null)
            {
                price += (int)m_BaseIngredient.Price;
            }

            return price;
        }

        /// <summary>
        /// Performs a subset check against the descriptor. The base must match, and every topping
        /// in the glass must be among the descriptor's three, but descriptor toppings not yet added
        /// are not required. The switch falls through from the highest filled slot down to slot 0.
        /// For example, a glass with base B and topping X against a descriptor with B and [X, Y]
        /// gives true, but adding Z, which the descriptor lacks, makes it false.
        /// </summary>
        public bool IsOrderCompatible(VegetableSaladOrderDescriptor descriptor)
        {
            if (m_BaseIngredient != null && m_IngredientsCount>=1)
            {
                if (m_BaseIngredient.Ingredient != descriptor.BaseIngredient)
                {
                    Debug.LogFormat("DUMP: Vege base ingredient invalid");
                    return false;
                }

                switch (m_IngredientsCount)
                {
                    case 3:
                        if (!descriptor.HasIngredient(m_Ingredients[2].Ingredient))
                        {
                            Debug.LogFormat("DUMP: Vege 3 ingredient invalid");
                            return false;
                        }
                        goto case 2;
                    case 2:
                        if (!descriptor.HasIngredient(m_Ingredients[1].Ingredient))
                        {
                            Debug.LogFormat("DUMP: Vege 2 ingredient invalid");
                            return false;
                        }
                        goto case 1;
                    case 1:
                        if (!descriptor.HasIngredient(m_Ingredients[0].Ingredient))
                        {
                            Debug.LogFormat("DUMP: Vege 1 ingredient invalid");
                            return false;
                        }
                        Debug.LogFormat("DUMP: Vege ingredients compat");
                        return true;
                    default:
                        Debug.LogFormat("DUMP: Vege nope");
                        return false;
                }
            }
            /* Incomplete order we are building. Assume compatibility. */
            Debug.LogFormat("DUMP: Vege incomplete");
            return true;
        }
        
    }
}
