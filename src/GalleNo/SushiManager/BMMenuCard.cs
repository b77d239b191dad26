/*
 * Keeps the dish prefabs that can be served and, in Awake, caches each one's BMFoodContainer in a
 * parallel array, so dishes[i] and containers[i] refer to the same dish. Callers refresh the
 * available count with UpdateAvailableDishes before reading GetAvailableSize. They look dishes up
 * by order id or by matching ingredients, and push price text updates to the containers.
 */
using UnityEngine;

namespace GalleNo.SushiManager
{
    public class BMMenuCard : MonoBehaviour
    {
        public GameObject[] dishes = null;
        private BMFoodContainer[] containers;

        private int availableSize;

        private void Awake()
        {
            // Needs every dishes entry to be set and to carry a BMFoodContainer when the object
            // wakes; containers is not rebuilt if dishes changes later.
            containers = new BMFoodContainer[dishes.Length];
            for (int i = 0; i < dishes.Length; i++)
            {
                containers[i] = dishes[i].GetComponent<BMFoodContainer>();
            }
        }

        /// <summary>
        /// Update available dishes by checking the container if there are enought containers to prepare them
        /// </summary>
        public void UpdateAvailableDishes()
        {
            // Refreshes the shared ingredient state first, because container availability is read
            // right after; the count stays cached for GetAvailableSize until the next call.
            BMIngredients.UpdateAvailable();

            availableSize = 0;

            for (int i = 0; i < dishes.Length; i++)
            {
                if (IsAvailable(i))
                {
                    availableSize++;
                }
            }
        }

        /// <summary>
        /// Change the PRICE TEXT on All the Dish Prefab.
        /// </summary>
        public void UpdateFoodCurrentPrice()
        {
            for (int i = 0; i < containers.Length; i++)
            {
                containers[i].UpdatePrice();
            }
        }

        /// <summary>
        /// Change the PRICE TEXT only on a specific Dish Prefab.
        /// </summary>
        public void UpdateFoodPrice(int id)
        {
            for (int i = 0; i < containers.Length; i++)
            {
                containers[i].UpdatePrice(id);
            }
        }
        /// <summary>
        /// Returns the prefab itself, not a copy, for the first container with this orderID; an id
        /// of zero or below gives null without searching.
        /// </summary>
        public GameObject GetDish(int orderID)
        {
            if (orderID > 0)
            {
                for (int i = 0; i < containers.Length; i++)
                {
                    if (containers[i].orderID == orderID)
                    {
                        return dishes[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a new instance of the first dish whose ingredients match temp, so the caller
        /// owns it and must destroy it; returns null if none match. Entries whose dish was set to
        /// null are skipped.
        /// </summary>
        public GameObject FindDish(BMFoodContainer temp)
        {
            int length = containers.Length;
            for (int i = 0; i < length; i++)
            {
                if (dishes[i] != null)
                {
                    if (containers[i].CompareIngredients(temp))
                    {
                        return Instantiate(dishes[i]);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as FindDish, but the state must also match.
        /// </summary>
        public GameObject FindDishState(BMFoodContainer temp, int state)
        {
            int length = containers.Length;
            for (int i = 0; i < length; i++)
            {
                if (dishes[i] != null)
                {
                    if (containers[i].CompareIngredientsAndState(temp, state))
                    {
                        return Instantiate(dishes[i]);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// id is an index into dishes, not an orderID; a dish counts only if it is orderable and
        /// its container reports it available.
        /// </summary>
        public bool IsAvailable(int id)
        {
            if (containers[id].canOrder && containers[id].IsAvailable())
            {
                return true;
            }

            return false;
        }

        public int GetAvailableSize()
        {
            return availableSize;
        }
    }
}
