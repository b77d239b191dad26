/*
 * Manages the decoration list. One item at a time is selected: it is moved to the last sibling
 * slot and marked active. Items are stacked vertically by their heights, and the container is
 * resized to fit them. The static ActiveItem call lets other code choose a starting item before
 * this scene runs. Start selects that item, and the first Update scrolls to it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BurgerManager
{
    public class BMDecorationScroll : MonoBehaviour
    {
        // current starting active item
        public static int startActiveItem = 0;

        // scroll view
        public ScrollRect scrollRect;

        // upgrade items
        public BMUpgradeItem[] items;

        // current item
        private int currentItem = 0;

        // starting active value
        public static bool startActive = false;

        // Use this for initialization
        void Start()
        {
            // if previous state has been incorrect then set it to the default (0)
            if(startActiveItem < 0 || startActiveItem >= items.Length) startActiveItem = 0;

            // The layout is computed again after the selection, once the item states are set.
            Active(startActiveItem);

            UpdatePanel();
        }

        // Update is called once per frame
        void Update()
        {
            // position correction
            if(startActive)
            {
                RectTransform rect = scrollRect.gameObject.GetComponent<RectTransform>();
                // Assumes 110 units per item. With 10 items and a 440-unit viewport the scroll
                // range is 660, so item 3 gives 1 - 330/660 = 0.5. Values below 0 are clamped to
                // 0.
                float height = items.Length * 110 - rect.rect.height;
                float value = 1.0f - (110 * startActiveItem) / height;
                value = value < 0 ? 0 : value;
                scrollRect.verticalNormalizedPosition = value;
                // Both values are reset, so the scroll jump happens only once.
                startActiveItem = 0;
                startActive = false;
            }
        }

        // update panel size
        private void UpdatePanel()
        {
            float currentHeight = 0.0f;
            for(int i = 0; i < items.Length; i++)
            {
                // Each item is stacked 1 unit shorter than its height, so neighbours overlap
                // slightly. Each is placed by its centre: heights 110 and 115 give positions -54.5
                // and -109 - 57 = -166.
                float height = items[i].GetHeight() - 1.0f;
                items[i].SetPosition(-height / 2 - currentHeight);
                currentHeight += height;
            }

            RectTransform rect = this.gameObject.GetComponent<RectTransform>();
            Vector2 size = rect.sizeDelta;
            // The container height becomes the total of the stacked heights.
            size.y = currentHeight;
            rect.sizeDelta = size; 
        }
        	
        // activate item on started scene           
        public void Active(int itemID)
        {
            // The sound plays only when the selection actually changes.
            if(currentItem != itemID)
            {
                BMSoundManager.PlaySound("screen_open");
            }

            currentItem = itemID;
            // Reset restores the original sibling order; the selected item is then moved last so
            // it draws above its neighbours.
            Reset();
            
            items[itemID].gameObject.transform.SetSiblingIndex(items.Length);
            items[itemID].SetActive(true);
            // Tells BMDecorationScreen to rebuild its info block on its next Update.
            BMDecorationScreen.updateInfo = true;
            
            // The layout is computed again because item heights may change with the selection.
            UpdatePanel();
        }

        // reset all items
        private void Reset()
        {
            int itemNum = items.Length;
            for(int i = 0; i < itemNum; i++)
            {
                items[i].gameObject.transform.SetSiblingIndex(i);
                items[i].SetActive(false);
            }
        }

        public int GetCurrentItem()
        {
            return currentItem;
        }

        /// <summary>
        /// Called before the list exists; Start and Update read these statics later.
        /// </summary>
        public static void ActiveItem(int id)
        {
            startActiveItem = id;
            startActive = true;
        }
    }
}
