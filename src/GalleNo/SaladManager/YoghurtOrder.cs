/*
 * Models a yoghurt cup order that holds at most one ingredient and draws itself from an
 * instantiated cup prefab. Create and CreateEmpty each make a bare container GameObject carrying
 * this component. CopyPrefab then places the visual as its child and caches its
 * YoghurtOrderPrefabDescriptor, which every later visual step reads, so it must run before any
 * ingredient is added. AddIngredient stores the ingredient descriptor and starts the fill
 * animation at a speed set by the yoghurt machine's upgrade level. Matching, pricing and
 * availability are all judged from that one stored descriptor.
 */
using GalleNo.SushiManager;
using UnityEngine;

namespace GalleNo.SaladManager {
    public class YoghurtOrder : BaseOrder {
        public const int MaxIngredientsCount = 1;
        
        YoghurtIngredientDescriptor             m_Ingredient;
        YoghurtOrderPrefabDescriptor m_Prefab;

        public YoghurtOrder() : base(OrderType.Yoghurt) {
        }

        /// <summary>
        /// Runs before the first update, after Create has returned. An order that already holds an
        /// ingredient gets a late animator time and a huge speed, so its fill clip plays out almost
        /// at once; an empty cup has its animator stopped.
        /// </summary>
        void Start() {
            Animator an = m_Prefab.Ingredient.GetComponent<Animator>(); // play yogurt fill
            if (m_Ingredient != null) {
                // The animator parameter is zero-based while the clip name uses the raw enum
                // value; for example, enum value 2 gives index 1 and clip yogurt2_fill.
                an.SetInteger("ingredient", (int)m_Ingredient.Ingredient - 1);
                an.Play("yogurt" + (int)m_Ingredient.Ingredient + "_fill");
                an.SetTime(10.0);
                an.speed = 100000.0f;
                an.enabled = true;
            } else {
                an.Stop();
            }

            SpriteRenderer sr = m_Prefab.Ingredient.GetComponent<SpriteRenderer>(); // remove top sprite
            sr.sprite = null;
        }

        public static GameObject Create(GameObject prefab, int sortingOrder, YoghurtOrderDescriptor descriptor, bool isPrototype) {
            GameObject     container   = new GameObject();
            YoghurtOrder baseOrder     = container.AddComponent<YoghurtOrder>();

            // CopyPrefab must come first, since BuildOrder and the lines below read m_Prefab.
            baseOrder.CopyPrefab(prefab, sortingOrder);
            baseOrder.IsPrototype = isPrototype;
            baseOrder.BuildOrder(descriptor);

            GameObject imageIngredient = baseOrder.m_Prefab.Ingredient;
            imageIngredient.SetActive(true);
            
            return container;
        }

        public static GameObject CreateEmpty(GameObject prefab, int sortingOrder) {
            GameObject container   = new GameObject();
            YoghurtOrder baseOrder = container.AddComponent<YoghurtOrder>();

            baseOrder.CopyPrefab(prefab, sortingOrder);
            baseOrder.IsPrototype = false;
            
            return container;
        }

        void CopyPrefab(GameObject prefab, int sortingOrder) {
            GameObject o = Instantiate(prefab);
            o.transform.parent             = transform;
            o.transform.localPosition = Vector3.zero;
            o.transform.localScale    = Vector3.one;
            o.transform.rotation      = Quaternion.identity;

            YoghurtOrderPrefabDescriptor descriptor = o.GetComponent<YoghurtOrderPrefabDescriptor>();
            m_Prefab = descriptor;
            m_Prefab.MakeClean();

            SortingOrder = sortingOrder;
            m_Prefab.ApplyZIndex(sortingOrder);
        }

        void BuildOrder(YoghurtOrderDescriptor descriptor) {
            AddIngredient(descriptor.Ingredient);
        }

        /// <summary>
        /// An order takes a single ingredient; once it is filled, further calls return false
        /// without a lookup.
        /// </summary>
        public bool AddIngredient(YoghurtIngredient ingredient) {
            if (m_Ingredient != null)
                return false;
            
            YoghurtIngredientDescriptor ingredientDescriptor = YoghurtIngredientManager.Instance.GetDescriptor(ingredient);

            return AddIngredient(ingredientDescriptor);
        }

        /// <summary>
        /// Also returns false when the lookup found no descriptor. The animator stays disabled
        /// while its parameters change and is enabled again at the end.
        /// </summary>
        public bool AddIngredient(YoghurtIngredientDescriptor descriptor) {
            if (m_Ingredient != null || descriptor == null)
                return false;

            m_Ingredient = descriptor;

            GameObject imageIngredient = m_Prefab.Ingredient;
            imageIngredient.SetActive(true);

            Animator an = imageIngredient.GetComponent<Animator>();
            an.enabled = false;
            
            int index = (int)descriptor.Ingredient;

            an.SetInteger("ingredient", index - 1);

            int equipmentState = EquipmentUpgradeManager.Instance.GetDescriptor(EquipmentItem.CREATOR_YoghurtMachine).EQ_LevelIndex;

            float normalTime = 3f;
            float fastTime = 0.5f * normalTime; // 3f <=> 1.5f
            // Kept as a float so the division by 3 below keeps fractions instead of truncating.
            float levelDegrade = 3-equipmentState; // 3-0 = 3
            float finalFastTime = fastTime + levelDegrade / 3 * fastTime; // 1.5 + 3/3*1.5 = 3f <=> 1.5+2/3*1.5=2.5f <=> 1.5+1/3*1.5=2f
            // The animator gets the reciprocal of the fill time: 1/3 at level 0, rising to 2/3 at
            // level 3.
            an.SetFloat("speedup", 1/finalFastTime);

            an.enabled = true;

            return true;
        }
        
        /// <summary>
        /// True only when the object carries the very same descriptor instance this order holds;
        /// objects without a descriptor are refused.
        /// </summary>
        public override bool CanPlaceIngredient(GameObject gameObject) {
            YoghurtIngredientDescriptor descriptor = gameObject.GetComponent<YoghurtIngredientDescriptor>();
            if (descriptor != null) {
                return m_Ingredient == descriptor;
            }
         
            return false;
        }

        /// <summary>
        /// Compares descriptor references, so two empty yoghurt orders match. With a single
        /// ingredient, preserveOrder does not change the result.
        /// </summary>
        public override bool CompareIngredients(BaseOrder order, bool preserveOrder) {
            if (order.OrderType == OrderType) {
                YoghurtOrder salad = (YoghurtOrder)order;
                if (m_Ingredient != salad.m_Ingredient) {
                    return false;
                }
                return true;
            }
            return false;
        }
        
        public override bool IsAvailable() {
            if (m_Ingredient != null) {
                return m_Ingredient.IsAvailable;
            }
            return false;
        }
        
        protected override void SetSortingLayerImpl(string layerName) {
            m_Prefab.SetSortingLayer(layerName);
        }
        
        public override int ComputePrice() {
            int price = 0;
            
            if (m_Ingredient != null) {
                price += (int)m_Ingredient.Price;
            }
            
            return price;
        }

        /// <summary>
        /// An empty cup is compatible with any descriptor; a filled one is compatible only with the
        /// same ingredient.
        /// </summary>
        public bool IsOrderCompatible(YoghurtOrderDescriptor descriptor) {
            if (m_Ingredient != null) {
                return m_Ingredient.Ingredient == descriptor.Ingredient;
            }
         
            return true;
        }
    }
}
