/*
 * Fills one encyclopedia bar with a dish image and up to ingredientImages.Count ingredient images.
 * A dish that is not unlocked is faded to alpha 0.4 and locked. An ingredient shows plainly when
 * it is available or its equipment type is in the new-unlock list, and is faded and locked
 * otherwise. Unused slots are hidden, and a plus sign shows only where another ingredient follows.
 * InitDescription returns this so the builder can call ShowNewVisuals on the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    public class EncyklopediaContentDescription : MonoBehaviour
    {
        public List<Text> plusSigns;
        public List<Image> ingredientImages, ingredientLocks;
        public Image dishImage, dishLock;
        public Outline newOutline;
        public GameObject newRibbon;

        private const float disabledIngAlpha = 0.4f;

        public EncyklopediaContentDescription InitDescription(BMFoodContainer dish, List<BMFoodContainer> ingredients)
        {
            // Sorting by the first ingredient value fixes slot order whatever order the builder
            // passed.
            ingredients = ingredients.OrderBy(x => x.ingredients[0]).ToList();
            SetDishImage(dish);
            for (int i = 0; i < ingredientImages.Count; i++)
            {
                if (ingredients.Count > i) 
                {
                    // Each ingredient container must carry a SpriteRenderer to supply its image.
                    ingredientImages[i].sprite = ingredients[i].GetComponent<SpriteRenderer>().sprite;
                    if (BMIngredients.IsAvailable(ingredients[i].ingredients[0]) || BMUserCareer.newUnlockList.Contains(BMIngredients.equipmentType[(int)ingredients[i].ingredients[0]])) 
                    {
                        ingredientLocks[i].enabled = false;
                    }
                    else DisableIngredient(i);
                }
                else DisableIngredientSpace(i);

                if(plusSigns.Count > i)
                {
                    // With 3 ingredients, plus signs 0 and 1 show and plus sign 2 is hidden.
                    if (ingredients.Count > i + 1) plusSigns[i].enabled = true;
                    else plusSigns[i].enabled = false;
                }
            }

            return this;
        }

        public void ShowNewVisuals(bool shouldShow)
        {
            newOutline.enabled = shouldShow;
            newRibbon.SetActive(shouldShow);
        }

        private void SetDishImage(BMFoodContainer dish)
        {
            dishImage.sprite = dish.GetComponent<SpriteRenderer>().sprite;
            if (!dish.isUnlocked) DisableDishImage();
            else dishLock.enabled = false;
        }


        private void DisableDishImage()
        {
            dishLock.enabled = true;
            Color imgColor = dishImage.color;
            imgColor.a = disabledIngAlpha;
            dishImage.color = imgColor;
        }

        private void DisableIngredientSpace(int i)
        {
            ingredientImages[i].enabled = false;
            ingredientLocks[i].enabled = false;
        }

        private void DisableIngredient(int i)
        {
            ingredientLocks[i].enabled = true;
            Color imgColor = ingredientImages[i].color;
            imgColor.a = disabledIngAlpha;
            ingredientImages[i].color = imgColor;
        }
    }
}
