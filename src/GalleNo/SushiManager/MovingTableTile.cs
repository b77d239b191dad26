/*
 * One tile on the moving table. It picks its sprite set from the boat decoration level, keeps any
 * food placed on it parented to itself so the food travels with the tile, and hands that food to a
 * customer by slot index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    //Script for SushiType on the moving table (sushi type animation)
    public class MovingTableTile : MonoBehaviour
    {

        public BMCustomerManager customerManager;
        public Sprite[] sprites1;
        public Sprite[] sprites2;
        public Sprite[] sprites3;
        /// <summary>
        /// Left unassigned for a negative boat level, since none of the three checks then matches.
        /// </summary>
        private List<Sprite> choosenSprites;

        private BMPlaceStore placeStore;
        private SpriteRenderer spriteRenderer;
        public void Start()
        {
            int boatLvl = BMUserCareer.decorationUpgrade[BMDecorationParam.eBoat].GetCurrentLevel();
            if (boatLvl == 0)
            {
                choosenSprites = new List<Sprite>(sprites1);
            }
            if (boatLvl == 1)
            {
                choosenSprites = new List<Sprite>(sprites2);
            }
            // Every level above 1 shares the third sprite set.
            if (boatLvl > 1)
            {
                choosenSprites = new List<Sprite>(sprites3);
            }
            
            spriteRenderer = GetComponent<SpriteRenderer>();
            placeStore = GetComponentInChildren<BMPlaceStore>();
            if (placeStore.GetContainer())
            {
                // Reparenting makes food already placed on the tile move with it.
                placeStore.GetContainer().transform.SetParent(transform);
            }
        }
        //Get customer(table) and give him requested sushi
        //It requests it above the head of the customer
        public void PassContainerToCustomer( int customerSlotID )
        {
            // Does nothing unless the tile holds food and that customer slot is filled.
            if( placeStore.GetContainer() && customerManager.customersList[customerSlotID] ) {
                GameObject customer = customerManager.customersList[customerSlotID].gameObject;
                // The food is destroyed only when the customer accepts it. A rejected dish stays
                // on the tile.
                if(placeStore.PutOnCustomer(customer))
                {
                    Destroy(placeStore.GetContainer());
                }
            }
        }
        //Change sushi type
        public void ChangeSprite(int num)
        {
            // num must be a valid index into the chosen sprite set.
            spriteRenderer.sprite = choosenSprites[num];
        }
    }
}
