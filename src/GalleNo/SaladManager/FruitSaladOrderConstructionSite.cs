/*
 * The spot where the player assembles a fruit salad. At Start, if any fruit is available, it
 * creates an empty FruitSaladOrder under the current placement pivot; dropped fruits and toppings
 * are then passed to that order. Each accepted drop also lets CustomerManager apply its
 * incompatible-order tutorial.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    public sealed class FruitSaladOrderConstructionSite : OrderConstructionSite
    {
        private FruitSaladOrder m_Order;

        public int Index;

        /// <summary>
        /// With no fruit available, the site cannot be grabbed and holds no order, so CanDropObject
        /// refuses every drop.
        /// </summary>
        void Start()
        {
            CanGrab = FruitSaladIngredientManager.Instance.IsAnyIngredientAvailable();
            if (CanGrab)
            {
                CreateEmpty();
            }
        }

        public override void CreateEmpty()
        {
            m_Order = null;
            base.CreateEmpty();

            GameObject order = FruitSaladOrder.CreateEmpty(PrefabDescriptor, SortingOrder);
            order.transform.parent = CurrentPlacementPivot.transform;
            order.transform.localPosition = Vector3.zero;
            order.transform.localScale = Vector3.one;
            order.transform.rotation = Quaternion.identity;
            ConstructedObject = order;
            m_Order = order.GetComponent<FruitSaladOrder>();
        }

        /// <summary>
        /// The base check runs first. A topping is tried before a fruit, and the drop succeeds only
        /// if the order accepted it.
        /// </summary>
        protected override bool OnDropObject(GameObject dropObject, GameObject dropSource)
        {
            if (!base.OnDropObject(dropObject, dropSource) || m_Order == null)
            {
                return false;
            }

            var dropTopping = dropObject.GetComponent<FruitSaladToppingIngredientDropObject>();
            if (dropTopping != null && m_Order.AddTopping(dropTopping.Ingredient))
            {
                CustomerManager.Instance.ApplyIncompatibleOrderTutorial(this, m_Order);
                return true;
            }

            var dropIngredient = dropObject.GetComponent<FruitSaladIngredientDropObject>();
            if (dropIngredient != null && m_Order.AddIngredient(dropIngredient.Ingredient))
            {
                CustomerManager.Instance.ApplyIncompatibleOrderTutorial(this, m_Order);
                return true;
            }

            return false;
        }

        protected override bool CanDropObject(GameObject dropObject, GameObject dropSource)
        {
            if (m_Order == null)
            {
                return false;
            }

            return m_Order.CanPlaceIngredient(dropObject);
        }
    }
}
