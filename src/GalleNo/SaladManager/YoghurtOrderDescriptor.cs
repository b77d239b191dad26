/*
 * Describes a yoghurt order as a single ingredient, read from the Ingredient XML attribute and set
 * to None when it is absent. Prices are added to the caller's running cost from the ingredient's
 * descriptor. Compatibility checks are handed to the YoghurtOrder instance.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace GalleNo.SaladManager
{
    public class YoghurtOrderDescriptor : BaseOrderDescriptor
    {
        public YoghurtOrderDescriptor()
            : base(OrderType.Yoghurt)
        {
            Ingredient = YoghurtIngredient.None;
        }

        public YoghurtIngredient Ingredient { get; set; }

        /// <summary>
        /// Adds the price for the given upgrade level; None adds nothing because its descriptor
        /// lookup returns null.
        /// </summary>
        public override void GetOrderPrice(ref float cost, IngredientUpgradeLevel level)
        {
            var ingredientDescriptor = YoghurtIngredientManager.Instance.GetDescriptor(Ingredient);
            if (ingredientDescriptor != null)
            {
                cost += ingredientDescriptor.GetPrice(level);
            }
        }

        /// <summary>
        /// Same accumulation, using the plain Price.
        /// </summary>
        public override void GetOrderPrice(ref float cost)
        {
            var ingredientDescriptor = YoghurtIngredientManager.Instance.GetDescriptor(Ingredient);
            if (ingredientDescriptor != null)
            {
                cost += ingredientDescriptor.Price;
            }
        }

        public override void Deserialize(XmlElement element)
        {
            Ingredient = element.GetEnumValueInt("Ingredient", YoghurtIngredient.None);
        }

        /// <summary>
        /// Gives 1 when an ingredient is set, otherwise 0.
        /// </summary>
        public override int GetIngredientsCount()
        {
            int count = 0;

            if (Ingredient != YoghurtIngredient.None)
            {
                count++;
            }

            return count;
        }

        /// <summary>
        /// Adds the ingredient even when it is None.
        /// </summary>
        public override void FillOrderIngredients(ref HashSet<EquipmentItem> items)
        {
            items.Add(EquipmentHelpers.FromIngredient(Ingredient));
        }

        /// <summary>
        /// Any other order type is incompatible.
        /// </summary>
        public override bool IsOrderCompatible(BaseOrder order)
        {
            if (order.OrderType == OrderType.Yoghurt)
            {
                var orderinstance = (order as YoghurtOrder);
                return orderinstance.IsOrderCompatible(this);
            }

            return false;
        }
    }
}
