/*
 * Lays out a vertical list of equipment cards, tracks the selected one and can scroll the list so
 * that a given card comes into view. Selection goes through Active, which moves the chosen card
 * last among its siblings, expands it, asks BMEquipmentScreen to rebuild its panel and lays out
 * the list again. During the equipment tutorial only the tutorial's card can be selected.
 * ActiveItem is static so that other screens can queue a target before this object exists: Start
 * selects it, and Update scrolls to it once and then clears it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
    public class BMEquipmentScroll : MonoBehaviour
    {
        public static int startActiveItem = 0;
        public ScrollRect scrollRect;
        public BMEquipmentItem[] items;
        public int currentItem = 0;
        public static bool startActive = false;
        private void Start()
        {
            // An out-of-range queued index falls back to the first card, so Active never indexes
            // outside items.
            if (startActiveItem < 0 || startActiveItem >= items.Length)
                startActiveItem = 0;
            Active(startActiveItem);
            UpdatePanel();
        }

        private void Update()
        {
            if (startActive)
            {
                var rt = scrollRect.gameObject.GetComponent<RectTransform>();
                // Each card is treated as 110 units tall, and height is how far the content
                // extends past the viewport. Example: 10 cards and a 550-unit viewport give 550,
                // and card 2 gives 1 - 220/550 = 0.6. Negative results are clamped to the bottom.
                var height = items.Length * 110f - rt.rect.height;
                var pos = 1f - 110f * startActiveItem / height;
                pos = pos < 0 ? 0 : pos;
                scrollRect.verticalNormalizedPosition = pos;
                startActiveItem = 0;
                startActive = false;
            }
        }

        private void UpdatePanel()
        {
            var temp = 0f;
            for (var i = 0; i < items.Length; i++)
            {
                // Cards are stacked from the top, each centred below the ones before it, using
                // height minus 1 so that neighbours overlap by one unit. Example: two cards of
                // height 111 land at -55 and -165, and the content height becomes 220.
                var height = items[i].GetHeight() - 1;
                items[i].SetPosition(-height / 2f - temp);
                temp += height;
                // Each card needs a "newIngredient" child holding "new_1_txt", which receives the
                // translated NEW label.
                var bg = items[i].transform.Find("newIngredient");
                var child = bg.transform.FindChild("new_1_txt");
                var textt = child.GetComponent<Text>();
                textt.text = BMLanguagePack.GetTranslatedString("TID_NEW");
            }

            var rt = gameObject.GetComponent<RectTransform>();
            var s = rt.sizeDelta;
            s.y = temp;
            rt.sizeDelta = s;
        }

        public void ActivateByEquipmentId(int id)
        {

        }

        public void Active(int itemID)
        {
            if(BMTutorialEquipment.isTutorial)
            {
                if(itemID != BMTutorialEquipment.cardID)
                    return;
                BMTutorialEquipment.ActiveCard();
            }
            if(currentItem != itemID)
                BMSoundManager.PlaySound("screen_open");

            currentItem = itemID;
            Reset();
            // An index equal to the item count moves the card to the end of the sibling list, so
            // it is drawn above the others.
            items[itemID].gameObject.transform.SetSiblingIndex(items.Length);
            items[itemID].SetActive(true);
            BMEquipmentScreen.updateInfo = true;
            UpdatePanel();
        }

        private void Reset()
        {
            for (var i = 0; i < items.Length; i++)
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
