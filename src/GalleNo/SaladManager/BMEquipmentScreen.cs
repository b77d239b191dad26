/*
 * Drives the equipment-upgrade screen. On start it syncs overall equipment progress, then either
 * locks scrolling for a tutorial or preselects the first newly discovered item in
 * BMEquipmentScroll. Each frame UpdateInfo compares the scroll's selected index with currentItem.
 * When they differ, or the static updateInfo flag is raised, it rebuilds the title, stat label,
 * value bar, upgrade price and icon from the item's descriptor. Upgrade raises the descriptor one
 * level, charges the price cached by the last rebuild and forces an immediate rebuild, so a new
 * selection and a finished upgrade go through the same path.
 */
using System.Collections.Generic;

namespace GalleNo.SaladManager {

    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    public class BMEquipmentScreen : UIScreen {

        /// <summary>
        /// Static so the scroll and other screens can request a rebuild; UpdateInfo clears it after
        /// each rebuild.
        /// </summary>
        public static bool updateInfo = true;

        /// <summary>
        /// Price of the next level for the selected item, stored by UpdateInfo and charged by
        /// Upgrade.
        /// </summary>
        private float upgradeMoney;
        /// <summary>
        /// Displayed fill of the overall progress bar, eased toward the career value in Update.
        /// </summary>
        private float currentEquipmentUpgrade;

        public Image equipmentUpgradeProgress;
        public BMEquipmentScroll equipmentScroll;

        public Text foodUpgradesText;

        public Text titleText;
        public Text value1Text;
        public Text value2Text;
        public Image icon1;
        /// <summary>
        /// Index of the item whose details are shown; -1 never matches a scroll index, so it forces
        /// a rebuild.
        /// </summary>
        private int currentItem = -1;
        public Button upgradeButton;
        public Text upgradeButtonText;

        public Text value1AddText;
        public Text value2AddText;

        public BMUpgradeBar value1Bar;
        public BMUpgradeBar value2Bar;

        private void Awake() {
            // Adds the menu bar scene on top of this one rather than replacing it.
            SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);
        }

        public override void Start() {
            base.Start();
            CurrentScreen = this;

            // Runs before the progress is read and assigned as the starting fill, so Update's
            // easing begins from that value.
            UserCareer.Instance.UpdateEquipmentUpgrade();
            currentEquipmentUpgrade = UserCareer.Instance.GetEquipmentProgress();
            equipmentUpgradeProgress.fillAmount = currentEquipmentUpgrade;

            // During a tutorial the list cannot be scrolled and back is blocked.
            if (TutorialSystem.Instance.IsTutorialActive)
            {
                equipmentScroll.scrollRect.enabled = false;
                BMMenuBar.CanBack(false);
            }
            else
            {
                var recentlyDiscovered = new List<EquipmentUpgradeDescriptor>();
                EquipmentUpgradeManager.Instance.DetectRecentlyDiscovered(recentlyDiscovered);
                if (recentlyDiscovered.Count > 0)
                {
                    var items = equipmentScroll.items;
                    // Start value for the minimum search; any matching index below it replaces it.
                    var minIndex = 100000;

                    // Picks the discovered item that sits highest in the list: if matches are at
                    // indexes 4 and 2, minIndex ends at 2.
                    for (var i = 0; i < recentlyDiscovered.Count; i++)
                    {
                        for (var j = 0; j < items.Length; j++)
                        {
                            if (items[j].Item == recentlyDiscovered[i].Item)
                            {
                                minIndex = Mathf.Min(minIndex, j);
                            }
                        }
                    }

                    // ActiveItem queues a one-time scroll to the index, while Active selects it
                    // right away.
                    BMEquipmentScroll.ActiveItem(minIndex);
                    equipmentScroll.Active(minIndex);
                }
                else
                {
                    Debug.LogFormat("EquipmentScreen: No new upgrades. Select first item on list");
                    BMEquipmentScroll.ActiveItem(0);
                    equipmentScroll.Active(0);
                }
            }

            foodUpgradesText.text = BMLanguagePack.GetTranslatedString("TID_FOOD_UPGRADES");
        }

        private void Update() {
            UpdateInfo();
            // Eases the displayed fill toward the live progress, passing Time.deltaTime * 0.2 as
            // the step, so the bar moves gradually after an upgrade.
            currentEquipmentUpgrade = MathExtensions.InterpolateTowards(currentEquipmentUpgrade, UserCareer.Instance.GetEquipmentProgress(), Time.deltaTime * 0.2f);
            equipmentUpgradeProgress.fillAmount = currentEquipmentUpgrade;
        }

        private void ScrollAndActivateItem(EquipmentItem item) {
            var items = equipmentScroll.items;
            var count = items.Length;
            for (var i = 0; i < count; i++)
            {
                var descriptor = items[i];
                if (descriptor != null && descriptor.Item == item)
                {
                    var r = equipmentScroll.scrollRect.GetComponent<RectTransform>();
                    // Each entry is treated as 110 units tall, so the scrollable range is the list
                    // height minus the viewport height.
                    var count_height = equipmentScroll.items.Length * 110;
                    // A normalized vertical position of 1 is the top; the result is clamped at 0
                    // so entries near the end pin to the bottom.
                    float y_progress = 1 - 110f * i / (count_height - r.rect.height);
                    float y = Mathf.Max(0f, y_progress);
                    equipmentScroll.Active(3);
                    equipmentScroll.scrollRect.verticalNormalizedPosition = y;
                    equipmentScroll.scrollRect.enabled = false;
                    break;
                }
            }
        }

        public override void onBack() {
            base.onBack();
        }

        private void UpdateInfo() {
            // Setting currentItem to -1 makes the comparison below fail, so the panel rebuilds
            // even when the selection is unchanged.
            if (updateInfo) {
                currentItem = -1;
            }

            if (currentItem != equipmentScroll.GetCurrentItem()) {
                currentItem = equipmentScroll.GetCurrentItem();
                // currentItem indexes the scroll's items array directly, so the scroll index must
                // be in range.
                var item = equipmentScroll.items[currentItem];
                var descriptor = EquipmentUpgradeManager.Instance.GetDescriptor(item.Item);
                titleText.text = BMLanguagePack.GetTranslatedString(descriptor.EQ_TID);
                switch (item.GranularityType)
                {
                    case EquipmentItemGranularityType.Portion:
                        value1Text.text = BMLanguagePack.GetTranslatedString("TID_PORTIONS");
                        break;
                    case EquipmentItemGranularityType.Price:
                        value1Text.text = BMLanguagePack.GetTranslatedString("TID_PRICE");
                        break;
                    case EquipmentItemGranularityType.Speedup:
                        value1Text.text = BMLanguagePack.GetTranslatedString("TID_SPEEDUP");
                        break;
                }

                // The default layout shows one stat row; the second row is hidden in every path of
                // this method.
                value1Text.gameObject.SetActive(true);
                value1Bar.gameObject.SetActive(true);
                value2Text.gameObject.SetActive(false);
                value2Bar.gameObject.SetActive(false);

                // EQ_LevelIndex is zero-based, while the price and portion lookups below are
                // passed this 1-based level, so index 0 is level 1.
                var currentLevel = descriptor.EQ_LevelIndex + 1;
                var maxLevel = item.GetUpgradeSize();
                
                // An undiscovered item shows only its title and first upgrade icon, with no stats
                // and no upgrade button.
                if (!descriptor.EQ_WasDiscovered)
                {
                    value1Text.gameObject.SetActive(false);
                    value1Bar.gameObject.SetActive(false);
                    upgradeButton.gameObject.SetActive(false);
                    icon1.sprite = item.upgradeIcon[0];
                }
                else if (currentLevel < maxLevel)
                {
                    float current = 0;
                    float next = 0;

                    if (item.GranularityType == EquipmentItemGranularityType.Price)
                    {
                        current = descriptor.EQ_GetPrice(currentLevel);
                        next = descriptor.EQ_GetPrice(currentLevel + 1);
                        value1Bar.maxValue = descriptor.EQ_GetPrice(maxLevel);

                    }
                    else if (item.GranularityType == EquipmentItemGranularityType.Portion)
                    {
                        current = descriptor.EQ_GetPortions(currentLevel);
                        next = descriptor.EQ_GetPortions(currentLevel + 1);
                        value1Bar.maxValue = descriptor.EQ_GetPortions(maxLevel);
                    } else
                    {

                        // Speedup levels are turned into percentages: with 4 levels at level 1, k
                        // is 25, current 25 and next 50, so the label reads +25%.
                        current = descriptor.EQ_UpgradeLevel;
                        // Capped at the level count so next never exceeds the top level.
                        next = Mathf.Min(current + 1, descriptor.EQ_UpgradeLevelsCount);
                        value1Bar.maxValue = descriptor.EQ_UpgradeLevelsCount;

                        // maxValue still holds the level count at this point, so k converts a
                        // level into a percent of the full range.
                        float k = 100f / value1Bar.maxValue;

                        current *= k;
                        next *= k;
                        value1Bar.maxValue = 100f;
                    }

                    // The gain for one step, shown with at most one decimal: 2.5 shows as +2.5 and
                    // 3.0 as +3.
                    var add = next - current;
                    value1AddText.text = "+" + add.ToString("0.#");
                    if (item.GranularityType == EquipmentItemGranularityType.Speedup)
                    {
                        value1AddText.text += "%";
                    }

                    // The bar is set only when its destination differs from current, so repeat
                    // rebuilds at the same level leave it unchanged.
                    if (!Mathf.Approximately(value1Bar.GetDestValue(), current)) {
                        var addition = 0f;

                        value1Bar.SetValue(current + addition);
                    }

                    value1Bar.SetUpgrade(add);
                    // Price for reaching currentLevel + 1, cached here for Upgrade to charge.
                    upgradeMoney = descriptor.EQ_GetUpgradePrice(currentLevel + 1);
                    upgradeButton.gameObject.SetActive(true);
                    upgradeButtonText.text = string.Empty + upgradeMoney;
                    
                    // The button stays visible but is disabled when the player cannot afford the
                    // upgrade.
                    if (UserCareer.Instance.HasMoney(upgradeMoney))
                    {
                        upgradeButton.interactable = true;
                    }
                    else
                    {
                        upgradeButton.interactable = false;
                    }

                    icon1.sprite = item.GetUpgradeIcon();
                }
                else
                {
                    // Fully upgraded: there is no button or gain text, and Price and Portion bars
                    // are filled to their maximum.
                    upgradeButton.gameObject.SetActive(false);
                    if (item.GranularityType == EquipmentItemGranularityType.Price)
                    {
                        // Price bars measure growth over level 1, so both the maximum and the
                        // value are the top price minus the level 1 price.
                        value1Bar.maxValue = descriptor.EQ_GetPrice(maxLevel) - descriptor.EQ_GetPrice(1);
                        value1Bar.SetValue(descriptor.EQ_GetPrice(maxLevel) - descriptor.EQ_GetPrice(1));
                    }
                    else if (item.GranularityType == EquipmentItemGranularityType.Portion)
                    {
                        value1Bar.maxValue = descriptor.EQ_GetPortions(maxLevel);
                        value1Bar.SetValue(descriptor.EQ_GetPortions(maxLevel));
                    }
                    value1Bar.SetUpgrade(0);
                    value1AddText.text = string.Empty;
                    icon1.sprite = item.GetUpgradeIcon();
                }

                // Cleared after the rebuild, so later frames rebuild only when the selection
                // changes.
                updateInfo = false;
            }
        }

        public void Upgrade() {
            BMSoundManager.PlaySound("menu2");
            // Runs before the level change and before the rebuild that recalculates the bar.
            value1Bar.Accept();

            var item = equipmentScroll.items[currentItem];
            var descriptor = EquipmentUpgradeManager.Instance.GetDescriptor(item.Item);
            // The level rises before payment, but upgradeMoney still holds the price computed for
            // this step by the last UpdateInfo.
            descriptor.EQ_UpgradeToNextLevel();

            Debug.LogFormat("Upgrade progress: {0}", UserCareer.Instance.GetEquipmentProgress());

            item.UpdateItem();
            UserCareer.Instance.TakeMoney(upgradeMoney);
            // Recalculated after the level change and payment; Update then eases the progress bar
            // toward the new value.
            UserCareer.Instance.UpdateEquipmentUpgrade();

            // Reports the upgrade button click to the tutorial system.
            TutorialSystem.Instance.HandleGameplayAction(upgradeButton.gameObject, null, TutorialAction.Click);

            // Forces an immediate rebuild so the new level's stats, price and affordability appear
            // at once.
            updateInfo = true;
            UpdateInfo();
        }
    }
}
