/*
 * Switches a drink machine between states from its inherited prepare value. While the value is
 * strictly between 0 and 1, the animation object is shown and the collider is disabled. Once the
 * value reaches 1, the animation is hidden and clicks are enabled again.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class DrinkDevice : BMPlaceStore
    {
        public GameObject AnimationObject;

        private BoxCollider2D BoxCollider;

        void Awake()
        {
            AnimationObject.SetActive(false);

            BoxCollider = this.gameObject.GetComponent<BoxCollider2D>();
        }

        void Update()
        {
            if (AnimationObject.activeSelf && prepareValue >= 1f)
            {
                AnimationObject.SetActive(false);
                BoxCollider.enabled = true;
            }
            else if (!AnimationObject.activeSelf && prepareValue < 1f && prepareValue > 0f)
            {
                AnimationObject.SetActive(true);
                BoxCollider.enabled = false;
            }
        }
    }
}
