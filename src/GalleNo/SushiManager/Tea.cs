/*
 * A drink station built on BMPlaceStore. Update starts the pour animation while prepareValue is
 * strictly between 0 and 1 and stops it at 1. The collider is off while pouring, so the drink
 * can't be taken mid-pour. LateUpdate marks the station active once its container reaches a state
 * above 0, and inactive when it has no container. The upgrade managers set prepareSpeed and then
 * call updatePourAnimSpeed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    //Create animation for making juice (tea)

    [RequireComponent(typeof(BoxCollider2D))]
    public class Tea : BMPlaceStore
    {
        public Animator Cola_anim;
        BoxCollider2D boxCollider2D;
        //Disable Animation
        private void Awake()
        {
            // Kept disabled until pouring starts, so the animation doesn't play on load.
            Cola_anim.enabled = false;
            boxCollider2D = gameObject.GetComponent<BoxCollider2D>();
        }
        //Used for upgrade (faster animation)
        public void updatePourAnimSpeed()
        {
            // Feeds the current prepareSpeed into the animator's speedMultiplier parameter.
            Cola_anim.SetFloat("speedMultiplier", prepareSpeed);
        }
        //Check all conditions to be sure it is possible to create apetizer 
        private void Update()
        {
            // The enabled flag doubles as the "pouring" state, so each branch runs once per
            // transition rather than every frame.
            if (Cola_anim.enabled && prepareValue >= 1)
            {
                DisablePouring();
            }
            else if (!Cola_anim.enabled && prepareValue < 1 && prepareValue > 0)
            {
                EnablePouring();
            }
        }
        //Update place for apetizer
        private void LateUpdate()
        {
            if (container)
            {
                BMFoodContainer bMFoodContainer = container.GetComponent<BMFoodContainer>();
                // A container in state 0 leaves active unchanged.
                if (bMFoodContainer && bMFoodContainer.state > 0)
                {
                    active = true;
                }
            }
            else
            {
                active = false;
            }
        }

        //Start animation
        private void EnablePouring()
        {
            Cola_anim.enabled = true;
            Cola_anim.Play("pour", 0, 0);
            // While pouring, the collider is off, so the station takes no clicks or drops.
            boxCollider2D.enabled = false;
        }
        //Stop animation
        private void DisablePouring()
        {
            Cola_anim.Stop();
            Cola_anim.enabled = false;
            boxCollider2D.enabled = true;
        }

        //Call when object is pressed (clicked)
        public void OnMouseDown()
        {
            if (BMTutorial.isTutorial)
            {
                // In the tutorial, clicks are accepted on the pour tea step only when this station
                // is the tutorial's origin, and on the give juice step. All other steps are
                // ignored.
                if (BMTutorial.tutorialID == BMTutorial.tutorialPourTea && BMTutorial.origin.Equals(this))
                {
                    BMTutorial.GetInstance().loadingWheelTea.SetActive(true);
                    BMTutorial.GetInstance().juicePour.SetActive(false);
                }
                else if (BMTutorial.tutorialID != BMTutorial.tutorialGiveJuice)
                {
                    return;
                }
            }

            // The first click only arms the station. The second runs the base click and disarms
            // it.
            if (!active)
            {
                active = true;
            }
            else
            {
                base.OnMouseDown();
                active = false;
            }
        }
    }
}
