/*
 * A topping descriptor: the base ingredient data plus the topping it describes, which is also used
 * to build its preference key.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    public class FruitSaladToppingIngredientDescriptor : IngredientDescriptorBase
    {
        public FruitSaladToppingIngredient Ingredient;
    }
}
