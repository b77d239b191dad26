/*
 * Data component for one salad topping: its enum value and five sprites (full, bottom, top,
 * top-left, top-right), which the manager reads from its topping prefabs.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    public class VegetableSaladIngredientDescriptor : IngredientDescriptorBase
    {
        public VegetableSaladIngredient Ingredient;

        public Sprite SpriteFull;
        public Sprite SpriteBottom;
        public Sprite SpriteTop;
        public Sprite SpriteTopLeft;
        public Sprite SpriteTopRight;
    }
}
