/*
 * Defines the abstract base for stations that supply ingredients: each subclass computes its own
 * price, and a shared static helper picks a renderer's sprite from an upgrade level.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    /// <summary>
    /// Base class of all ingredients construction sites
    /// </summary>
    public abstract class IngredientConstructionSite : ConstructionSite
    {
        public const int SortingLayer_FoodLayerLevel_FloatingIngredients = 1200;

        /// <summary>
        /// Computes the price.
        /// </summary>
        public abstract float ComputePrice();

        /// <summary>
        /// Applies the upgrade.
        /// </summary>
        public static void ApplyUpgrade(IngredientUpgradeLevel level, SpriteRenderer renderer, Sprite[] sprites)
        {
            // Level1 to Level4 map to sprites[0] to sprites[3], so the array needs an entry for
            // the highest level used; any other value leaves the sprite unchanged.
            switch (level)
            {
                case IngredientUpgradeLevel.Level1:
                    renderer.sprite = sprites[0];
                    break;

                case IngredientUpgradeLevel.Level2:
                    renderer.sprite = sprites[1];
                    break;

                case IngredientUpgradeLevel.Level3:
                    renderer.sprite = sprites[2];
                    break;

                case IngredientUpgradeLevel.Level4:
                    renderer.sprite = sprites[3];
                    break;
            }
        }
    }
}
