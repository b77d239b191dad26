/*
 * Groups a yoghurt cup's back, ingredient and front sprite objects so callers can reset, sort and
 * layer them as one.
 */
using UnityEngine;

namespace  GalleNo.SaladManager {
    public class YoghurtOrderPrefabDescriptor : MonoBehaviour {
        public GameObject CupBack;
        public GameObject CupFront;
        public GameObject Ingredient;

        public void MakeClean() {
            CupBack.SetActive(true);
            CupFront.SetActive(true);
            Ingredient.SetActive(false);
        }

        /// <summary>
        /// With index 10, the back gets 10, 11 is skipped, the ingredient gets 12 and the front 13,
        /// so the ingredient draws between the cup halves.
        /// </summary>
        public void ApplyZIndex(int index) {
            int z = index;
            CupBack.GetComponent<SpriteRenderer>().sortingOrder = z++;
            z++;
            Ingredient.GetComponent<SpriteRenderer>().sortingOrder = z++;
            CupFront.GetComponent<SpriteRenderer>().sortingOrder = z++;
        }

        public void SetSortingLayer(string layerName) {
            CupBack.GetComponent<SpriteRenderer>().sortingLayerName = layerName;
            Ingredient.GetComponent<SpriteRenderer>().sortingLayerName = layerName;
            CupFront.GetComponent<SpriteRenderer>().sortingLayerName = layerName;
        }
    }
}
