using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    //When candy put on the table, and when it is eaten by the customer, son number of candies substract by 1 
    [RequireComponent(typeof(BoxCollider2D))]
    public class Candy : BMPlaceStore
    {
        BoxCollider2D boxCollider2D;
        private bool substractLocked = false;

        private void Awake()
        {
            boxCollider2D = gameObject.GetComponent<BoxCollider2D>();
        }

        //Check if candy is still on the table and it hasn't been bought by each customer
        private void Update()
        {
            // The collider is on only while the counter is positive.
            if (counter > 0)
            {
                boxCollider2D.enabled = true;
            }
            else
            {
                boxCollider2D.enabled = false;
                // The lock makes each candy lower candyCurrNum once, not on every frame its
                // counter stays at zero.
                if (!this.substractLocked)
                {
                    this.substractLocked = true;
                    BMUserCareer.candyCurrNum--;
                }
            }
        }
    }
}
