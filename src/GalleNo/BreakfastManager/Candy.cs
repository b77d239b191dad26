/*
 * While its inherited counter is positive, the candy's collider stays enabled. When the counter
 * reaches zero, the collider is disabled and the career candy count drops by one; a flag makes
 * that drop happen only once.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class Candy : BMPlaceStore
    {
        private BoxCollider2D boxCollider2D;
        private bool substractLocked;

        void Awake()
        {
            boxCollider2D = this.gameObject.GetComponent<BoxCollider2D>();
        }

        void Update()
        {
            if (counter > 0)
            {
                boxCollider2D.enabled = true;
            }
            else
            {
                boxCollider2D.enabled = false;
                if (!substractLocked)
                {
                    substractLocked = true;
                    BMUserCareer.candyCurrNum--;
                }
            }
        }
    }
}
