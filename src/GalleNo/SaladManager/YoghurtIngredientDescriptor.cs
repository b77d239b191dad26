/*
 * Ties a yoghurt ingredient to the shared descriptor data; MaxIngredientsCount counts every member
 * of the enum, None included.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    public class YoghurtIngredientDescriptor : IngredientDescriptorBase
    {
        internal static readonly int MaxIngredientsCount = System.Enum.GetValues(typeof(YoghurtIngredient)).Length;

        public YoghurtIngredient Ingredient;
    }
}
