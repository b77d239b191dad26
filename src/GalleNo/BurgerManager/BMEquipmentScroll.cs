/*
 * Holds the vertical list of equipment items, stacks them top to bottom and tracks which one is
 * selected. Other screens use the static startActive and startActiveItem to queue an item: Start
 * selects it, and the next Update scrolls to it and clears the request. Active marks one item and
 * raises the equipment screen's refresh flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BurgerManager
{
    public class BMEquipmentScroll : MonoBehaviour
    {
        public static bool	startActive = false;
        public static int	startActiveItem;

        public	ScrollRect			scrollRect;
        public BMEquipmentItem[]	items;
        public int			currentItem = 0;

        private void Start()
        {
            // An out-of-range queued index falls back to the first item.
            if(startActiveItem < 0 || startActiveItem >= items.Length)
            {
                startActiveItem = 0;
            }
            Active(startActiveItem);
            
            UpdatePanel();
        }

        private void Update()
        {
            if(startActive)
            {
                RectTransform scrollRectTransform = scrollRect.gameObject.GetComponent<RectTransform>();
                // Assumes 110 units per item. With 10 items and a viewport 440 high, minSize is
                // 660, and item 3 gives 1 - 330/660 = 0.5. Negative positions are clamped to the
                // bottom.
                float minSize = items.Length * 110.0f - scrollRectTransform.rect.height;
                float movePos = 1.0f - 110.0f * startActiveItem / minSize;
                movePos = movePos < 0.0f ? 0.0f : movePos;
                
                scrollRect.verticalNormalizedPosition = movePos;
                startActiveItem = 0;
                startActive = false;
            }
        }

        // update panel items
        private void UpdatePanel()
        {
            float localPosition = 0;

            for (var i = 0; i < items.Length; ++i)
            {
                // Each item takes its height less one unit, so neighbours overlap by one. Heights
                // of 111 give centres at -55 and -165 and a content height of 220.
                float itemHeight = items[i].GetHeight() - 1;
                items[i].SetPosition(-itemHeight / 2.0f - localPosition);
                localPosition += itemHeight;

                var parent1 = items[i].transform.Find("newIngredient");
                var parent2 = parent1.transform.FindChild("new_1_txt");
                var text = parent2.GetComponent<Text>();
                text.text = BMLanguagePack.GetTranslatedString("TID_NEW");
            }

            RectTransform contentRectTransform = this.gameObject.GetComponent<RectTransform>();
            Vector2 sizeDelta = contentRectTransform.sizeDelta;
            sizeDelta.y = localPosition;
            contentRectTransform.sizeDelta = sizeDelta;
        }

        public void ActivateByEquipmentId(int id)
        {
        }

        // set active item position
        public void Active(int itemID)
        {
            // During the tutorial only the tutorial's card can be selected, and any other item is
            // ignored.
            if (BMTutorialEquipment.isTutorial)
            {
                if (itemID != BMTutorialEquipment.cardID)
                    return;

                BMTutorialEquipment.ActiveCard();
            }

            if (this.currentItem != itemID)
            {
                BMSoundManager.PlaySound("screen_open");
            }

            this.currentItem = itemID;
            Reset();
            // Reset restores list order first, then the selected item is moved after the others so
            // it is drawn above them.
            items[itemID].gameObject.transform.SetSiblingIndex(items.Length);
            items[itemID].SetActive(true);
            BMEquipmentScreen.updateInfo = true;

            UpdatePanel();
        }

        private void Reset()
        {
            for (int i = 0; i < items.Length; ++i)
            {
                items[i].gameObject.transform.SetSiblingIndex(i);
                items[i].SetActive(false);
            }
        }

        public int GetCurrentItem()
        {
            return this.currentItem;
        }

        public static void ActiveItem(int id)
        {
            startActiveItem = id;
            startActive = true;
        }
    };
}
