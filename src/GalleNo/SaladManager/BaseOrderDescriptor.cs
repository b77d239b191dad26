/*
 * Abstract description of an order kind loaded from XML. CreateOrderDescriptorByType picks the
 * concrete vegetable salad, fruit salad or yoghurt descriptor for an OrderType, and that object
 * then fills itself through Deserialize. Subclasses report the price through a ref argument
 * (optionally for an ingredient upgrade level), add their ingredients to a set, and test whether a
 * built order fits them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace GalleNo.SaladManager
{
    public abstract class BaseOrderDescriptor
    {
        public OrderType OrderType { get; private set; }

        protected BaseOrderDescriptor(OrderType orderType)
        {
            OrderType = orderType;
        }

        public abstract void Deserialize(XmlElement element);
        public abstract void GetOrderPrice(ref float cost);
        public abstract void GetOrderPrice(ref float cost, IngredientUpgradeLevel level);

        public static BaseOrderDescriptor CreateOrderDescriptorByType(OrderType orderType)
        {
            switch (orderType)
            {
                case OrderType.VegetableSalad: return new VegetableSaladOrderDescriptor();
                case OrderType.FruitSalad: return new FruitSaladOrderDescriptor();
                case OrderType.Yoghurt: return new YoghurtOrderDescriptor();
                // Any other OrderType throws NotImplementedException, so a new order type needs
                // its own case here.
                default: throw new NotImplementedException();
            }
        }

        public abstract int GetIngredientsCount();
        public abstract void FillOrderIngredients(ref HashSet<EquipmentItem> items);
        public abstract bool IsOrderCompatible(BaseOrder order);
    }
}
