/*
 * Describes a fruit salad that can be ordered: three fruit slots and one topping, read from the
 * XML attributes Ingredient1 to Ingredient3 and Topping. Prices, ingredient counts and the
 * required equipment are derived by looking up each slot in FruitSaladIngredientManager, with None
 * slots skipped. IsOrderCompatible passes a salad in progress to
 * FruitSaladOrder.IsOrderCompatible.
 */
using System.Collections.Generic;
using System.Xml;

namespace GalleNo.SaladManager
{
    public class FruitSaladOrderDescriptor : BaseOrderDescriptor
    {
        public FruitSaladOrderDescriptor()
            : base(OrderType.FruitSalad)
        {
            // There are always three slots; unused ones keep the default value None.
            Ingredients = new FruitSaladIngredient[FruitSaladOrder.MaxIngredientsCount];
        }

        public FruitSaladIngredient[] Ingredients { get; private set; }

        public FruitSaladToppingIngredient Topping { get; set; }

        /// <summary>
        /// Attribute names are one-based, so slot 0 reads Ingredient1; None is passed as the
        /// default for every slot and for the topping.
        /// </summary>
        public override void Deserialize(XmlElement element)
        {
            for (int i = 0; i < Ingredients.Length; ++i)
            {
                Ingredients[i] = element.GetEnumValueInt("Ingredient" + (i + 1), FruitSaladIngredient.None);
            }
            Topping = element.GetEnumValueInt("Topping", FruitSaladToppingIngredient.None);
        }

        /// <summary>
        /// Adds to cost instead of resetting it: starting from 5, with fruits priced 2 and 3 at
        /// that level and no topping, cost ends at 10.
        /// </summary>
        public override void GetOrderPrice(ref float cost, IngredientUpgradeLevel level)
        {
            for (int i = 0; i < Ingredients.Length; ++i)
            {
                var descriptor = FruitSaladIngredientManager.Instance.GetDescriptor(Ingredients[i]);
                if (descriptor != null)
                {
                    cost += descriptor.GetPrice(level);
                }
            }

            var topping = FruitSaladIngredientManager.Instance.GetDescriptor(Topping);
            if (topping != null)
            {
                cost += topping.GetPrice(level);
            }
        }

        /// <summary>
        /// Computes the same sum using each descriptor's current Price instead of the price at a
        /// given level.
        /// </summary>
        public override void GetOrderPrice(ref float cost)
        {
            for (int i = 0; i < Ingredients.Length; ++i)
            {
                var descriptor = FruitSaladIngredientManager.Instance.GetDescriptor(Ingredients[i]);
                if (descriptor != null)
                {
                    cost += descriptor.Price;
                }
            }

            var topping = FruitSaladIngredientManager.Instance.GetDescriptor(Topping);
            if (topping != null)
            {
                cost += topping.Price;
            }
        }

        /// <summary>
        /// Counts non-None slots plus the topping: Kiwi, Banana and None with Cream gives 3.
        /// </summary>
        public override int GetIngredientsCount()
        {
            int count = 0;
            for (int i = 0; i < Ingredients.Length; ++i)
            {
                if (Ingredients[i] != FruitSaladIngredient.None)
                {
                    count++;
                }
            }
            if (Topping != FruitSaladToppingIngredient.None)
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// Every slot, including None slots and a None topping, is passed to
        /// EquipmentHelpers.FromIngredient; the HashSet keeps each result only once.
        /// </summary>
        public override void FillOrderIngredients(ref HashSet<EquipmentItem> items)
        {
            for (int i = 0; i < Ingredients.Length; ++i)
            {
                items.Add(EquipmentHelpers.FromIngredient(Ingredients[i]));
            }
            items.Add(EquipmentHelpers.FromIngredient(Topping));
        }

        /// <summary>
        /// Any order type other than FruitSalad is incompatible.
        /// </summary>
        public override bool IsOrderCompatible(BaseOrder order)
        {
            if (order.OrderType == OrderType.FruitSalad)
            {
                return (order as FruitSaladOrder).IsOrderCompatible(this);
            }

            return false;
        }

        /// <summary>
        /// Also returns true for None when a slot is empty; FruitSaladOrder only asks about fruits
        /// it holds.
        /// </summary>
        public bool HasIngredient(FruitSaladIngredient ingredient)
        {
            return System.Array.IndexOf(Ingredients, ingredient) >= 0;
        }
    }
}
