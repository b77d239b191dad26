/*
 * Manages a vertical list of equipment cards inside a ScrollRect: one card at a time is active and
 * drawn on top of the others, and the content height follows the cards' heights. Another screen
 * can preselect a card with the static ActiveItem before this scene starts; Start activates that
 * card and the next Update scrolls it into view. Selecting a card flags PMEquipmentScreen to
 * redraw, and during the equipment tutorial only the tutorial's card can be selected.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.PizzaManager
{
    public class PMEquipmentScroll : MonoBehaviour
    {
        public ScrollRect scrollRect;
        public PMEquipmentItem[] items;
        /// <summary>
        /// Card to select on start; set through ActiveItem and reset to 0 once it has been scrolled
        /// into view.
        /// </summary>
        public static int startActiveItem = 0;
        public static bool startActive = false;

        private int currentItem = 0;

        private void Start()
        {
            // Out-of-range requests fall back to the first card, e.g. 7 with five items becomes 0.
            if (startActiveItem < 0 || startActiveItem >= items.Length)
            {
                startActiveItem = 0;
            }
            Active(startActiveItem);
            UpdatePanel();
        }

        private void Update()
        {
            if (startActive)
            {
                RectTransform rectTransform = scrollRect.gameObject.GetComponent<RectTransform>();

                // Treats each card as 110 units tall, so maxY is how far the content can scroll;
                // e.g. 8 cards in a 440-tall view give maxY 440, and card 2 gives 1 - 220/440 =
                // 0.5, where 1 is the top and results below zero are clamped to 0, the bottom.
                float maxY = items.Length * 110.0f - rectTransform.rect.height;
                float normalizedPosition = 1.0f - (110.0f * startActiveItem) / maxY;

                normalizedPosition = normalizedPosition < 0 ? 0 : normalizedPosition;

                scrollRect.verticalNormalizedPosition = normalizedPosition;
                startActiveItem = 0;
                startActive = false;
            }
        }

        private void UpdatePanel()
        {
            float curLength = 0.0f;
            for (int i = 0; i < items.Length; i++)
            {
                // Cards are stacked downward, each counted 1 unit shorter than its height, and
                // positioned by their centre; e.g. heights 100 and 120 give -49.5 and -59.5 - 99 =
                // -158.5.
                float itemLength = items[i].GetHeight() - 1.0f;
                items[i].SetPosition(-itemLength / 2.0f - curLength);
                curLength += itemLength;
            }

            RectTransform rect = base.gameObject.GetComponent<RectTransform>();
            Vector2 size = rect.sizeDelta;
            // The content height becomes the summed stack length, so the scroll range fits the
            // cards.
            size.y = curLength;
            rect.sizeDelta = size;
        }

        public void Active(int itemID)
        {
            // During the tutorial any card other than PMTutorialEquipment.cardID is ignored.
            if (PMTutorialEquipment.isTutorial)
            {
                if (itemID != PMTutorialEquipment.cardID)
                {
                    return;
                }
                else
                {
                    PMTutorialEquipment.ActiveCard();
                }
            }

            if (currentItem != itemID)
            {
                PMSoundManager.PlaySound("screen_open");
            }
            currentItem = itemID;

            // All cards are returned to list order and deactivated, then the chosen one is moved
            // last among its siblings so it draws over the rest.
            Reset();

            items[itemID].gameObject.transform.SetSiblingIndex(items.Length);
            items[itemID].SetActive(true);
            PMEquipmentScreen.updateInfo = true;

            // Lays the list out again after activation, since UpdatePanel reads each card's
            // height.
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
