/*
 * Data component for one salad base: its enum value plus back and front sprites, which the manager
 * reads from its base prefabs.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    public class VegetableSaladBaseIngredientDescriptor : IngredientDescriptorBase
    {
        public VegetableSaladBaseIngredient Ingredient;

        public Sprite SpriteBack;
        public Sprite SpriteFront;
    }
}
