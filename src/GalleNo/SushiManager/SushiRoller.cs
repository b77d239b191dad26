/*
 * Turns the ingredients in the roller's slots into a dish on the moving table. A click checks the
 * pause and tutorial state, requires a free table tile, and counts the distinct ingredient kinds.
 * If there are any, it locks the colliders and plays the roll animation. Animation events then
 * hide each ingredient and finally call OnAnimDonePreparing. That method checks for a free tile
 * again, matches the ingredients against the menu card, destroys the ingredients, and places the
 * dish or failedDish on the leftmost free tile. ingredientCount is shared state, set on click and
 * read when the roll ends.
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
    //Main Dish Logic Script
    //Handling ingridients and calculating result dish
    //Including: calculate dish, tutorial for making mistakes, animation for creating dish...
    public class SushiRoller : MonoBehaviour
    {
        public List<BMPlaceStore> ingredientSlots;
        public BMMenuCard menuCard;
        public MovingTable movingTable;
        public GameObject failedDish;
        public Animator finishMatAnimator;
        public Animator finishWaterAnimator;
        public SpriteRenderer finishMatAnimationSprite;
        public AudioSource rollingSfx;
        public AudioSource finishRollingSfx;

        private int ingredientCount;
        private IEnumerable<GameObject> queryResultDish;
        /// <summary>
        /// Cached in Start; Update and OnMouseDown both use it.
        /// </summary>
        Animator rollAnimator;

        // Use this function for Initializing dish 
        public void Start()
        {
            rollAnimator = GetComponent<Animator>();
        }

        //Check if the game is paused, If so the rolling animation should stop
        public void Update()
        {
            // Outside the tutorial, a pause freezes the roll. During the tutorial, it freezes only
            // on the customer time, give cookie and burn pizza steps, so other tutorial steps keep
            // animating while paused.
            if (BMGameplayManager.pause &&
                (!BMTutorial.isTutorial || 
                BMTutorial.tutorialID == BMTutorial.tutorialCustomerTime ||
                BMTutorial.tutorialID == BMTutorial.tutorialGiveCookie ||
                BMTutorial.tutorialID == BMTutorial.tutorialBurnPizza))
            {
                rollAnimator.enabled = false;
            }
            else
            {
                rollAnimator.enabled = true;
            }
        }


        //Call when dish object is pressed (clicked)
        public void OnMouseDown()
        {
            // Clicks are ignored while paused, except in the tutorial.
            if (BMGameplayManager.pause && !BMTutorial.isTutorial)
            {
                return;
            }
            if (BMTutorial.isTutorial)
            {
                // In the tutorial, only the bake pizza step accepts the click, and it swaps the
                // hint for the loading wheel.
                if (BMTutorial.tutorialID != BMTutorial.tutorialBakePizza)
                {
                    return;
                }
                else
                {
                    BMTutorial.GetInstance().loadingWheel.SetActive(true);
                    BMTutorial.GetInstance().bakePizza.SetActive(false);
                }
            }

            // With no free tile, the full table glow plays and nothing is rolled.
            GameObject slot = GetFreeslot();
            if (!slot)
            {
                return;
            }

            CalculateIngredientCount();
            // Empty slots give zero, so clicking an empty roller does nothing.
            if (ingredientCount != 0)
            {
                // Colliders stay off until the roll ends, so ingredients can't be dragged away and
                // the roller can't be clicked again.
                CollidersActive(false);
                rollAnimator.Play("SushiRoll", 0, 0);
                rollingSfx.Play();
            }
        }

        // Hide ingredient function, called by animation
        public void OnAnimIngredientHide(int slotNum)
        {
            GameObject container = ingredientSlots[slotNum].GetContainer();
            if (container)
            {
                // Only deactivated, not destroyed, so ShowIngredients can bring the ingredients
                // back if no tile is free when the roll ends.
                container.SetActive(false);
            }
        }

        // Calculate final dish animation, called by animation end
        public void OnAnimDonePreparing()
        {
            GameObject slot = GetFreeslot();
            // The table may have filled during the animation. In that case the ingredients come
            // back, the colliders unlock, and nothing is consumed.
            if (!slot)
            {
                ShowIngredients();
                CollidersActive(true);
                return;
            }

            // GetPossibleDishes materialises its list with ToList, so the candidates are fixed
            // before the containers are destroyed.
            queryResultDish = GetPossibleDishes();
            foreach (BMPlaceStore slotPlace in ingredientSlots)
            {
                // Unity defers Destroy to the end of the frame, so the occupied slot count below
                // still sees these containers.
                Destroy(slotPlace.GetContainer());
            }

            BMPlaceStore place = slot.GetComponent<BMPlaceStore>();

            // Occupied slots must equal the distinct kind count, so duplicates fail. Rice, fish
            // and rice give count 2 but 3 occupied slots, so no dish matches.
            queryResultDish = queryResultDish.Where(
                x => x.GetComponent<BMFoodContainer>().ingredients.Length == ingredientCount &&
                ingredientSlots.Count(y => y.GetContainer() != null) == ingredientCount
                );
            GameObject outPlaceObj;
            if (queryResultDish.Count() == 0)
            {
                // No match gives failedDish, and outside the tutorial it starts the burn tutorial.
                outPlaceObj = failedDish;
                if (!BMTutorial.isTutorial)
                {
                    BMTutorial.GetInstance().StartTutorial_BurnPizza();
                }
            }
            else
            {
                // The first matching dish wins. A locked dish also becomes failedDish.
                outPlaceObj = queryResultDish.First();
                if (!outPlaceObj.GetComponent<BMFoodContainer>().isUnlocked)
                {
                    outPlaceObj = failedDish;
                    if (!BMTutorial.isTutorial)
                    {
                        BMTutorial.GetInstance().StartTutorial_BurnPizza();
                    }
                }
            }
            
            // The prefab is copied, registered on the tile, and parented to it so it rides the
            // table.
            GameObject resultObj = Instantiate(outPlaceObj);
            place.SetContainer(resultObj);
            resultObj.transform.SetParent(place.transform);
            CollidersActive(true);

            finishMatAnimator.enabled = true;
            Sprite temp = resultObj.GetComponent<SpriteRenderer>().sprite;
            // The finish glow shows the sprite of the dish just made.
            finishMatAnimationSprite.sprite = resultObj.GetComponent<SpriteRenderer>().sprite;
            finishWaterAnimator.enabled = true;
            finishMatAnimator.Play("glow", 0, 0);
            finishWaterAnimator.Play("glow_2", 0, 0);

            finishRollingSfx.Play();
            // The roll loop sound ends as the finish sound starts.
            rollingSfx.Stop();
        }

        //Calculate Number of ingredients
        private void CalculateIngredientCount()
        {
            // Groups occupied slots by each container's first ingredient and counts the groups, so
            // rice, fish and rice give 2.
            var queryResultIngredient = from slots in ingredientSlots
                                        where slots.GetContainer() != null
                                        group slots by slots.GetContainer().GetComponent<BMFoodContainer>().ingredients.First()
                                        into newBakery
                                        select newBakery.First();
            ingredientCount = queryResultIngredient.Count();
        }

        //Get all posibble food variants
        private IEnumerable<GameObject> GetPossibleDishes()
        {
            IEnumerable<GameObject> query = menuCard.dishes.AsEnumerable();

            foreach (BMPlaceStore slot in ingredientSlots)
            {
                if (slot.GetContainer() != null)
                {
                    var ingredients = slot.GetContainer().GetComponent<BMFoodContainer>().ingredients;
                    // Each occupied slot keeps only dishes that contain its ingredient and have
                    // exactly ingredientCount ingredients. With rice and fish placed, only
                    // two-ingredient dishes that contain both survive.
                    query = query.Where(x => x.GetComponent<BMFoodContainer>().ingredients.Contains(ingredients.First())
                 && x.GetComponent<BMFoodContainer>().ingredients.Length == ingredientCount).ToList();
                }
            }
            return query;
        }

        // Handling table movement speed and empty slots
        private GameObject GetFreeslot()
        {
            // Returns the leftmost free tile, or null after flashing the full table glow.
            GameObject callback = movingTable.GetLeftmostFreeTile();
            if (!callback)
            {
                movingTable.IndicateFullTable();
            }

            return callback;
        }

        //Handling ingridient colliders
        private void CollidersActive(bool setActive)
        {
            foreach (BMPlaceStore slot in ingredientSlots)
            {
                // Every slot and the roller itself need a BoxCollider2D.
                slot.GetComponent<BoxCollider2D>().enabled = setActive;
            }
            GetComponent<BoxCollider2D>().enabled = setActive;
        }
        
        //Make ingredients visible
        private void ShowIngredients()
        {
            foreach (BMPlaceStore slot in ingredientSlots)
            {
                GameObject ingredient = slot.GetContainer();
                if (ingredient)
                {
                    ingredient.SetActive(true);
                }
            }
        }
    }
}
