/*
 * Lays out the equipment list as a vertical stack, tracks the selected entry and scrolls once to
 * an entry requested through static fields set by ActiveItem. Active reorders and highlights
 * entries and raises BMEquipmentScreen.updateInfo so the screen reloads its details.
 */
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace GalleNo.SaladManager {
    public class BMEquipmentScroll : MonoBehaviour {
        public static int startActiveItem;
        public static bool startActive = false;
        public ScrollRect scrollRect;

        public BMEquipmentItem[] items;
        public int currentItem;

        private void Start() {
            // An out-of-range request falls back to the first entry.
            if (startActiveItem < 0 || startActiveItem >= items.Length) {
                startActiveItem = 0;
            }
            

            Active(startActiveItem);

            UpdatePanel();
        }

        private void Update() {
            if (startActive)
            {
                RectTransform r = scrollRect.gameObject.GetComponent<RectTransform>();
                var count_height = items.Length * 110;
                // With 10 entries (1100 tall) in a 440-high viewport, index 3 gives 1 - 330 / 660
                // = 0.5; results below 0 are clamped to the bottom.
                float y_progress = 1 - 110f * startActiveItem / (count_height - r.rect.height);
                y_progress = y_progress < 0 ? 0 : y_progress;
                scrollRect.verticalNormalizedPosition = y_progress;
                // One-shot: the request is consumed after the first scroll.
                startActiveItem = 0;
                startActive = false;
            }
        }

        private void UpdatePanel() {
            var y = 0f;
            for (var i = 0; i < items.Length; i++) {
                // Entries overlap by one unit, and each is centered half its height below the
                // running total: two 111-high entries land at -55 and -165, and the content height
                // becomes 220.
                var h = items[i].GetHeight() - 1;
                items[i].SetPosition(-h / 2 - y);
                y += h;

                var newIngredient = items[i].transform.Find("newIngredient");
                var new_1_txt = newIngredient.transform.FindChild("new_1_txt");
                var textComponent = new_1_txt.GetComponent<Text>();
                textComponent.text = BMLanguagePack.GetTranslatedString("TID_NEW");
            }

            var rectTransform = gameObject.GetComponent<RectTransform>();
            var sizeDelta = rectTransform.sizeDelta;
            sizeDelta.y = y;
            rectTransform.sizeDelta = sizeDelta;
        }

        public void ActivateByEquipmentId(int id)
        {

        }

        public void Active(int itemID) {
            if (TutorialSystem.Instance.IsTutorialActive)
            {
                // During a tutorial only the index in startActiveItem is accepted, and Update
                // resets that index to 0 after it scrolls.
                if (itemID != startActiveItem) {
                    return;
                }
            }

            if (currentItem != itemID)
            {
                BMSoundManager.PlaySound("screen_open");
            }
            currentItem = itemID;
            Reset();
            // Moved to the last sibling so it draws above the others; Reset restores the original
            // order first.
            items[itemID].gameObject.transform.SetSiblingIndex(items.Length);
            items[itemID].SetActive(true);
            BMEquipmentScreen.updateInfo = true;
            // Laid out again because item heights are read anew after the active state changes.
            UpdatePanel();
        }

        private void Reset() {
            for (var i = 0; i < items.Length; i++) {
                items[i].gameObject.transform.SetSiblingIndex(i);
                items[i].SetActive(false);
            }
        }

        public int GetCurrentItem() {
            return currentItem;
        }

        public static void ActiveItem(int id)
        {
            startActiveItem = id;
            startActive = true;
        }
    }
}
