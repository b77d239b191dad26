/*
 * Gives scripts handles to the glass and topping sprite layers of the salad visual. It sets their
 * visibility, sorting orders and sorting layer as one group.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    public class VegetableSaladOrderPrefabDescriptor : MonoBehaviour
    {
        public GameObject GlassEmpty;

        public GameObject GlassFront;
        public GameObject GlassBack;

        /// <summary>
        /// Topping layers, indexed by the layouts in VegetableSaladOrder.UpdateIngredientSprites.
        /// </summary>
        public GameObject[] IngredientLayers;

        /// <summary>
        /// Hides the toppings and both glass halves, while GlassEmpty keeps whatever state the
        /// prefab gave it.
        /// </summary>
        public void MakeClean()
        {
            for (int ingredientIndex = 0; ingredientIndex < IngredientLayers.Length; ++ingredientIndex)
            {
                IngredientLayers[ingredientIndex].SetActive(false);
            }
            GlassFront.SetActive(false);
            GlassBack.SetActive(false);
        }
        

        /// <summary>
        /// Gives consecutive sorting orders from back to front, so toppings draw between the glass
        /// halves. With index 10 and five layers, the empty glass gets 10, the back 11, the layers
        /// 12 to 16 and the front 17.
        /// </summary>
        public void ApplyZIndex(int index)
        {
            int zIndex = index;
            GlassEmpty.GetComponent<SpriteRenderer>().sortingOrder = zIndex++;
            GlassBack.GetComponent<SpriteRenderer>().sortingOrder = zIndex++;
            for (int ingredientIndex = 0; ingredientIndex < IngredientLayers.Length; ++ingredientIndex)
            {
                IngredientLayers[ingredientIndex].GetComponent<SpriteRenderer>().sortingOrder = zIndex++;
            }
            GlassFront.GetComponent<SpriteRenderer>().sortingOrder = zIndex++;
        }

        /// <summary>
        /// Moves every renderer to one layer, so the order set by ApplyZIndex still holds within
        /// it.
        /// </summary>
        public void SetSortingLayer(string layerName)
        {
            GlassEmpty.GetComponent<SpriteRenderer>().sortingLayerName = layerName;
            GlassBack.GetComponent<SpriteRenderer>().sortingLayerName = layerName;
            for (int ingredientIndex = 0; ingredientIndex < IngredientLayers.Length; ++ingredientIndex)
            {
                IngredientLayers[ingredientIndex].GetComponent<SpriteRenderer>().sortingLayerName = layerName;
            }
            GlassFront.GetComponent<SpriteRenderer>().sortingLayerName = layerName;
        }
    }
}
