/*
 * Describes a requested vegetable salad as a base ingredient plus three topping slots, read from
 * XML and priced through VegetableSaladIngredientManager. Deserialize sorts the toppings the same
 * way VegetableSaladOrder sorts its own, by ingredient with empty slots last. This keeps requested
 * and built salads lined up slot by slot. Compatibility checks are handed to the order instance,
 * which tests its contents with HasIngredient.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace GalleNo.SaladManager
{
    public class VegetableSaladOrderDescriptor : BaseOrderDescriptor
    {
        public VegetableSaladOrderDescriptor()
            : base(OrderType.VegetableSalad)
        {
            // Always three slots, and unused slots hold None.
            Ingredients = new VegetableSaladIngredient[3];
        }

        public VegetableSaladBaseIngredient BaseIngredient { get; set; }

        public VegetableSaladIngredient[] Ingredients { get; private set; }

        /// <summary>
        /// Missing attributes default to None. Sorting puts real toppings first in ascending order
        /// and None last. For example, Ingredient1 = None, Ingredient2 = Q and Ingredient3 = P,
        /// with P ordered before Q, becomes [P, Q, None].
        /// </summary>
        public override void Deserialize(XmlElement element)
        {
            BaseIngredient = element.GetEnumValueInt("Base", VegetableSaladBaseIngredient.None);
            Ingredients[0] = element.GetEnumValueInt("Ingredient1", VegetableSaladIngredient.None);
            Ingredients[1] = element.GetEnumValueInt("Ingredient2", VegetableSaladIngredient.None);
            Ingredients[2] = element.GetEnumValueInt("Ingredient3", VegetableSaladIngredient.None);

            System.Array.Sort(Ingredients, (l, r) =>
                {
                    if (r == VegetableSaladIngredient.None) return -1;
                    if (l == VegetableSaladIngredient.None) return 1;
                    return l.CompareTo(r);
                }
            );
        }

        /// <summary>
        /// Adds to the caller's running cost instead of resetting it, so several orders can be
        /// totalled into one value. It uses each ingredient's price for the given upgrade level,
        /// and entries with no descriptor add nothing.
        /// </summary>
        public override void GetOrderPrice(ref float cost, IngredientUpgradeLevel level)
        {
            var ingredientDescriptor = VegetableSaladIngredientManager.Instance.GetDescriptor(BaseIngredient);
            if (ingredientDescriptor != null)
            {
                cost += ingredientDescriptor.GetPrice(level);
            }

            for (int i = 0; i < Ingredients.Length; ++i)
            {
                var descriptor = VegetableSaladIngredientManager.Instance.GetDescriptor(Ingredients[i]);
                if (descriptor != null)
                {
                    cost += descriptor.GetPrice(level);
                }
            }
        }

        /// <summary>
        /// Same accumulation, using each descriptor's plain Price instead of a level price.
        /// </summary>
        public override void GetOrderPrice(ref float cost)
        {
            var ingredientDescriptor = VegetableSaladIngredientManager.Instance.GetDescriptor(BaseIngredient);
			
			if(ingredientDescriptor!=null)
            {
                cost += ingredientDescriptor.Price;
            }

            for (int i = 0; i < Ingredients.Length; ++i)
            {
                var descriptor = VegetableSaladIngredientManager.Instance.GetDescriptor(Ingredients[i]);
                if (descriptor != null)
                {
                    cost += descriptor.Price;
                }
            }
        }

        /// <summary>
        /// Counts the base and each non-None topping, so a full salad gives 4.
        /// </summary>
        public override int GetIngredientsCount()
        {
            int count = 0;

            if (BaseIngredient != VegetableSaladBaseIngredient.None)
            {
                count++;
            }

            for (int i = 0; i < Ingredients.Length; ++i)
            {
                if (Ingredients[i] != VegetableSaladIngredient.None)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Every slot is passed to FromIngredient, including None slots, and the set keeps one
        /// entry per distinct equipment item.
        /// </summary>
        public override void FillOrderIngredients(ref HashSet<EquipmentItem> items)
        {
            items.Add(EquipmentHelpers.FromIngredient(BaseIngredient));
            for (int i = 0; i < Ingredients.Length; ++i)
            {
                items.Add(EquipmentHelpers.FromIngredient(Ingredients[i]));
            }
        }

        /// <summary>
        /// Only vegetable salad orders can match, and the check itself runs in
        /// VegetableSaladOrder.IsOrderCompatible.
        /// </summary>
        public override bool IsOrderCompatible(BaseOrder order)
        {
            if (order.OrderType == OrderType.VegetableSalad)
            {
                var orderinstance = (order as VegetableSaladOrder);
                return orderinstance.IsOrderCompatible(this);
            }

            return false;
        }
        public bool HasIngredient(VegetableSaladBaseIngredient ingredient)
        {
            return BaseIngredient == ingredient;
        }

        /// <summary>
        /// Checks all three slots, so passing None matches whenever any slot is empty.
        /// </summary>
        public bool HasIngredient(VegetableSaladIngredient ingredient)
        {
            var ingredients = Ingredients;
            return ingredients[0] == ingredient || ingredients[1] == ingredient || ingredients[2] == ingredient;
        }
    }
}
