/*
 * Builds the scrolling encyclopedia list. It makes one bar per dish, meaning a food container with
 * more than one ingredient, ordered by the first level that unlocks it. Each bar is paired with
 * the single-ingredient containers that make up the dish. Bars are stacked one barsOffsetY step
 * apart starting half a step down, the content height is set to fit them, and the bar matching
 * currentElementID is highlighted and scrolled to after the frame ends. OnScrollingContent
 * deactivates bars far outside the viewport.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    public class EncyklopediaContentBuilder : MonoBehaviour
    {
        public GameObject content;
        public RectTransform viewPort;
        public Scrollbar verticalScroll;
        public static int currentElementID = 0;
        public float barsOffsetY = -100f;

        private float currOffsetY = 0f;

        public void Start()
        {
            // The selected dish survives only when arriving from level select, as set by
            // ScoreScreenGoToEncyklopedia; every other entry resets it to 0.
            if(UIScreen.ParentScene != BMScenesList.LevelSelect) currentElementID = 0;
            SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);
            // With the default -100, bars land at -50, -150, -250 and so on.
            currOffsetY = barsOffsetY / 2;
            InitBuild();
        }

        public void OnScrollingContent()
        {
            Transform contentListTransform = content.transform;
            foreach (Transform barInfo in contentListTransform)
            {
                // A bar stays active while its vertical distance from the viewport pivot is under
                // the viewport height plus one bar step (100 by default).
                bool shouldBeActive = Mathf.Abs(viewPort.InverseTransformPoint(barInfo.position).y) < viewPort.rect.height + (-barsOffsetY);
                if(shouldBeActive != barInfo.gameObject.activeSelf) barInfo.gameObject.SetActive(shouldBeActive);
            }
        }

        private void InitBuild()
        {
            BMIngredients.UpdateAvailable();
            BMFoodContainer[] food = BMFoodPrefabs.GetFood().containers;
            // Dishes are sorted by the index in levelInfo of the first level whose unlockDish
            // equals the dish's orderID.
            List<BMFoodContainer> dishes = food.Where(x => x.ingredients.Length > 1).OrderBy(y => Array.IndexOf(BMUserCareer.levelInfo, BMUserCareer.levelInfo.FirstOrDefault(z => z.unlockDish == y.orderID))).ToList<BMFoodContainer>();
            List<BMFoodContainer> ingredients = food.Where(x => x.ingredients.Length == 1).ToList();

            RectTransform contentRect = content.GetComponent<RectTransform>();
            // One step per dish: 12 dishes with the default offset give a height of 1200.
            contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, -barsOffsetY * dishes.Count);
            SetDescriptions(dishes, ingredients, content);
        }

        private void SetDescriptions(List<BMFoodContainer> dishes, List<BMFoodContainer> ingredients, GameObject content)
        {
            GameObject  descriptionBarPrefab = Resources.Load<GameObject>("EncyklopediaDescription");
            foreach (BMFoodContainer dish in dishes)
            {
                GameObject descriptionBar = Instantiate(descriptionBarPrefab);
                descriptionBar.transform.SetParent(content.transform);
                descriptionBar.transform.localScale = descriptionBarPrefab.transform.localScale;
                descriptionBar.transform.localPosition = descriptionBarPrefab.transform.position + (Vector3.up * currOffsetY);
                
                List<BMFoodContainer> dishIngredients = new List<BMFoodContainer>();
                foreach (BMIngredient ingredient in dish.ingredients)
                {
                    // Every ingredient of a dish needs a single-ingredient container, or First
                    // throws.
                    dishIngredients.Add(ingredients.Where(x => x.ingredients.Contains(ingredient)).First());
                }
                EncyklopediaContentDescription descriptionContent = descriptionBar.GetComponent<EncyklopediaContentDescription>().InitDescription(dish, dishIngredients);
                currOffsetY += barsOffsetY;
                SetScrollPosition(dish.orderID, descriptionBar.transform.localPosition.y);

                SetNewVisuals(descriptionContent, dish.orderID);
            }
        }

        private void SetNewVisuals(EncyklopediaContentDescription descriptionContent, int orderID)
        {
            descriptionContent.ShowNewVisuals(orderID == EncyklopediaContentBuilder.currentElementID);
        }

        private void SetScrollPosition(int orderID, float y)
        {
            if(currentElementID == orderID)
            {
                RectTransform contentRect = content.GetComponent<RectTransform>();
                // Example: the third bar at y = -250 with offset -100 gives |-250 + 200| = 50, and
                // with content height 1200 the value is 1 - 50/1200 ≈ 0.958.
                float scrollPercentage = 1f - ((Mathf.Abs(y - barsOffsetY * 2)) / contentRect.sizeDelta.y);
                StartCoroutine(DelayedSetScroll(scrollPercentage));
            }
        }

        IEnumerator DelayedSetScroll(float scrollPercentage)
        {
            // The value is set after the frame ends, once the newly built content has been through
            // a frame.
            yield return new WaitForEndOfFrame();
            verticalScroll.value = scrollPercentage;
        }
    }
}
