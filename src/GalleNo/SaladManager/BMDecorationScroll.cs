/*
 * Vertical list of upgrade items that tracks one selected item. The selected item is expanded,
 * moved to the last sibling slot and flagged for BMDecorationScreen to redraw, and all items are
 * restacked by height each time. A static request set by ActiveItem makes the next Update scroll
 * the list to an item.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SaladManager
{
    public class BMDecorationScroll : MonoBehaviour
    {
        /// <summary>
        /// Static, so ActiveItem can set the target before this component starts; Start resets an
        /// out-of-range value to 0.
        /// </summary>
        public static int startActiveItem = 0;
        public static bool startActive = false;

        public ScrollRect scrollRect;
        public BMUpgradeItem[] items;

        private int currentItem;

        private void Start()
        {
            if (startActiveItem < 0 || startActiveItem >= items.Length)
            {
                startActiveItem = 0;
            }

            Active(startActiveItem);
            UpdatePanel();
        }

        private void Update()
        {
            if (startActive == true)
            {
                RectTransform scrollRectTransform = scrollRect.gameObject.GetComponent<RectTransform>();
                // The scrollable distance assumes rows of 110 units. For example, 10 items in a
                // 550-high view give 550, and item 2 gives 1 - 220/550 = 0.6. Results below 0 stay
                // at the bottom.
                float dragDistance = (items.Length * 110) - scrollRectTransform.rect.height;

                float p = 1 - (110 * startActiveItem) / dragDistance;

                p = p < 0 ? 0 : p;

                scrollRect.verticalNormalizedPosition = p;

                startActiveItem = 0;
                startActive = false;
            }
        }

        private void UpdatePanel()
        {
            // Stacks items top-down, each taking its height minus 1. Heights 110 and 115 centre
            // the items at -54.5 and -166, and the content becomes 223 high.
            float poz = 0;

            for (int i = 0; i < items.Length; i++)
            {
                float height = items[i].GetHeight() - 1;

                items[i].SetPosition(-height / 2 - poz);

                poz += height;
            }

            RectTransform rect = this.gameObject.GetComponent<RectTransform>();

            Vector2 size = rect.sizeDelta;

            size.y = poz;

            rect.sizeDelta = size;
        }

        public void Active(int itemID)
        {
            // During a tutorial only the item given by startActiveItem can be selected.
            if (TutorialSystem.Instance.IsTutorialActive && itemID != startActiveItem)
            {
                return;
            }

            if (currentItem != itemID)
            {
                BMSoundManager.PlaySound("screen_open");
            }

            currentItem = itemID;
            Reset();

            // Moving the item to the end of the sibling list draws it over its neighbours; Reset
            // restores the original order first.
            items[itemID].gameObject.transform.SetSiblingIndex(items.Length);
            items[itemID].SetActive(true);

            BMDecorationScreen.updateInfo = true;

            UpdatePanel();
        }

        private void Reset()
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].gameObject.transform.SetSiblingIndex(i);
                items[i].SetActive(false);
            }
        }

        public int GetCurrentItem()
        {
            return currentItem;
        }

        public static void ActiveItem(int id)
        {
            startActiveItem = id;
            startActive = true;
        }
    }
}
