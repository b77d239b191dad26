/*
 * Shows a pouring animation and disables clicks while the cola is being prepared, then hides the
 * animation and restores clicks once it is done.
 */
using UnityEngine;
namespace GalleNo.BurgerManager {

    [ RequireComponent (typeof(BoxCollider2D))]
    public class BMCola : BMPlaceStore
    {

        public GameObject Cola_anim;
        BoxCollider2D boxCollider2D;

        void Awake()
        {
            Cola_anim.SetActive(false);
            boxCollider2D = gameObject.GetComponent<BoxCollider2D>();
        }
        
        /// <summary>
        /// Toggles only on edges: the animation is on while prepareValue is strictly between 0 and
        /// 1 and off at 1 or more. At exactly 0 the current state is kept.
        /// </summary>
        void Update()
        {
            if (Cola_anim.activeSelf)
            {
                if (prepareValue >= 1)
                {
                    Cola_anim.SetActive(false);
                    boxCollider2D.enabled = true;
                }
            }
            else
            {
                if (prepareValue < 1 && prepareValue > 0)
                {
                    Cola_anim.SetActive(true);
                    boxCollider2D.enabled = false;
                }
            }
        }
    }
}
