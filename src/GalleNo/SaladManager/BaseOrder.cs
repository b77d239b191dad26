/*
 * Abstract base for a draggable order whose OrderType is fixed at construction. Subclasses supply
 * the sorting-layer change, the ingredient placement test, availability, ingredient comparison and
 * price.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    public abstract class BaseOrder : DragAndDropObjectBase
    {
        public int SortingOrder;
        public static readonly string SortingLayerFoodSprites = "FoodSprites";

        protected abstract void SetSortingLayerImpl(string layerName);

        public abstract bool CanPlaceIngredient(GameObject gameObject);

        public BaseOrder(OrderType orderType)
        {
            OrderType = orderType;
        }
        public OrderType OrderType { get; private set; }
        public bool IsPrototype { get; set; }
        public override void SetSortingLayer(string layerName)
        {
            // A null layer name falls back to the "FoodSprites" layer.
            SetSortingLayerImpl(layerName ?? SortingLayerFoodSprites);
        }

        public abstract bool IsAvailable();

        public abstract bool CompareIngredients(BaseOrder order, bool preserveOrder);
        /// <summary>
        /// Convenience overload that compares with preserveOrder set to true.
        /// </summary>
        public bool CompareIngredients(BaseOrder order)
        {
            return CompareIngredients(order, true);
        }

        public abstract int ComputePrice();
    }
}
