using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    //A script which handles disks doing laps
    public class MovingTable : MonoBehaviour
    {

        public GameObject tableTiles;
        private List<BMPlaceStore> tableTilesPlaceStore;
        private List<Animator> tableTilesAnimators;
        public GameObject fullIndicator;

        // Use this for initialization
        public void Start()
        {
            tableTilesAnimators = new List<Animator>();
            tableTilesPlaceStore = new List<BMPlaceStore>();
            // Both lists follow child order; a tile without a place store adds a null entry.
            foreach (Transform tile in tableTiles.transform)
            {
                tableTilesPlaceStore.Add(tile.GetComponentInChildren<BMPlaceStore>());
                tableTilesAnimators.Add(tile.GetComponent<Animator>());
            }
        }

        //Returns first free disk (leftmost)
        public GameObject GetLeftmostFreeTile()
        {
            // Assure that all the references to the table tiles are not null
            List<BMPlaceStore> sortedAndNotNullPlaceStores = new List<BMPlaceStore>();
            foreach (BMPlaceStore placeStore in tableTilesPlaceStore)
            {
                // The Unity bool check also drops stores that have been destroyed.
                if (placeStore)
                {
                    sortedAndNotNullPlaceStores.Add(placeStore);
                }
            }

            // Sort tiles from left to right
            sortedAndNotNullPlaceStores.Sort((BMPlaceStore first, BMPlaceStore second) => 
                first.transform.position.x.CompareTo(second.transform.position.x));

            // Find the first free tile
            BMPlaceStore freePlace = sortedAndNotNullPlaceStores.FirstOrDefault(x => x.GetContainer() == null);

            // Tiles move with their animations, so the left-to-right order is rebuilt on every
            // call; null means every tile holds a container.
            return freePlace == null ? null : freePlace.gameObject;
        }

        //Table is full - waiting for customer to buy meal
        //Call Indicator
        public void IndicateFullTable()
        {
            // Restarts the glow from time 0 on every call.
            fullIndicator.GetComponent<Animator>().Play("TableFullGlow", 0, 0);
        }

        //Handle disk pause
        public void SetTilesMoving(bool shouldMove)
        {
            foreach (Animator animator in tableTilesAnimators)
            {
                // Disabling the animators freezes the tiles at their current pose.
                animator.enabled = shouldMove;
            }
        }
    }
}
