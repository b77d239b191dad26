/*
 * Shows the upgrade panel for the item selected in the scroll list and lets the player buy that
 * item's next level. Start refreshes the career's unlock and upgrade state, then picks an item to
 * focus, unless a tutorial flag says the tutorial will do it. Each frame, Update rebuilds the
 * detail panel only when the selection changes or the static updateInfo flag is raised, and it
 * eases the overall progress bar. Upgrade spends the price cached by the last rebuild, raises the
 * item's level and sets updateInfo so the panel shows the new level at once.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.BurgerManager
{
    public class BMEquipmentScreen : UIScreen
    {
        /// <summary>
        /// Index into equipmentScroll.items of the item the panel was last built for. -1 never
        /// equals a real index, so the next UpdateInfo always rebuilds.
        /// </summary>
        private int currentItem = -1;
        /// <summary>
        /// Static so the scroll can force a rebuild from outside. UpdateInfo clears it after each
        /// rebuild.
        /// </summary>
        public static bool updateInfo = true;

        public Image			equipmentUpgradeProgress;
        public BMEquipmentScroll	equipmentScroll;
        public Text			foodUpgradesText;
        public Text			titleText;
        public Text			value1Text;
        public Text			value2Text;
        public Image		 icon1;
        public Button		upgradeButton;
        public Text			upgradeButtonText;
        public Text			value1AddText;
        public Text			value2AddText;

        public BMUpgradeBar	value1Bar;
        public BMUpgradeBar	value2Bar;

        /// <summary>
        /// Price of the next level, set by UpdateInfo and charged by Upgrade, so Upgrade depends on
        /// a rebuild having run for the current item.
        /// </summary>
        private float upgradeMoney;
        private float currentEquipmentUpgrade;

        private void Awake()
        {
            // The menu bar scene is loaded on top of this one rather than replacing it.
            SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);
        }

        public override void Start()
        {
            base.Start();

            CurrentScreen = this;
            BMUserCareer.CheckUnlockEquipment();
            BMUserCareer.UpdateEquipmentUpgrade();
            // Progress is read after both career updates, and the fill is set directly, so the bar
            // starts at the new value without easing.
            currentEquipmentUpgrade = BMUserCareer.GetEquipmentProgress();
            equipmentUpgradeProgress.fillAmount = currentEquipmentUpgrade;

            Debug.LogFormat("EquipmentScreen: tutorialFryingPanBuy: {0}", BMTutorialEquipment.tutorialEquipment_FryingPanBuy);
            Debug.LogFormat("EquipmentScreen: tutorialBurgerPlateBuy: {0}", BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy);
            Debug.LogFormat("EquipmentScreen: tutorialBeefBuy: {0}", BMTutorialEquipment.tutorialEquipment_BeefBuy);
            Debug.LogFormat("EquipmentScreen: tutorialFryingPanBuy: {0}", BMTutorialEquipment.tutorialEquipment_FryingPanBuy);
            Debug.LogFormat("EquipmentScreen: tutorialCheeseBuy: {0}", BMTutorialEquipment.tutorialEquipment_CheeseBuy);
            Debug.LogFormat("EquipmentScreen: isTutorial: {0}", BMTutorialEquipment.isTutorial);
            Debug.LogFormat("EquipmentScreen: activeCard: {0}", BMTutorialEquipment.activeCard);
            Debug.LogFormat("EquipmentScreen: upgrade: {0}", BMTutorialEquipment.upgrade);
            Debug.LogFormat("EquipmentScreen: cardID: {0}", BMTutorialEquipment.cardID);

            var newUnlocks = BMUserCareer.newUnlockList;
            // Any pending tutorial purchase leaves focus to the tutorial, so neither automatic
            // selection below runs.
            var suppressAutoFocus = BMTutorialEquipment.tutorialEquipment_FryingPanBuy ||
                                    BMTutorialEquipment.tutorialEquipment_BeefBuy ||
                                    BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy ||
                                    BMTutorialEquipment.tutorialEquipment_CheeseBuy ||
                                    BMTutorialEquipment.tutorialEquipment_RollBuy;

            Debug.LogFormat("EquipmentScreen: suppress auto focus: {0}", suppressAutoFocus);
            Debug.LogFormat("EquipmentScreen: upgrades count: {0} [{1}]", newUnlocks.Count, string.Join(", ", newUnlocks.Select(x=>x.ToString()).ToArray()));

            if (newUnlocks.Count > 0 && !suppressAutoFocus)
            {
                // Finds the lowest scroll index among newly unlocked ids above zero. For example,
                // ids 7 and 3 at indices 5 and 2 give 2. An id with no matching item maps to -1,
                // which Min would pick.
                var lowestBought = newUnlocks.Where(x => x > 0).Select(x =>
                {
                    for (var i = 0; i < equipmentScroll.items.Length; ++i)
                    {
                        if (equipmentScroll.items[i].equipmentParamID == x)
                            return i;
                    }

                    return -1;
                }).Min();

                Debug.LogFormat("EquipmentScreen: Activate item on: {0}", lowestBought);

                // Turns the -1 of an unmatched id into the first item.
                lowestBought = Mathf.Max(lowestBought, 0);
                // ActiveItem queues a scroll-into-view for the scroll's next Update, while Active
                // selects the item immediately.
                BMEquipmentScroll.ActiveItem(lowestBought);
                equipmentScroll.Active(lowestBought);
            }
            else if (!suppressAutoFocus)
            {
                Debug.LogFormat("EquipmentScreen: No new upgrades. Select first item on list");

                BMEquipmentScroll.ActiveItem(0);
                equipmentScroll.Active(0);
            }
            else
            {
                Debug.LogFormat("EquipmentScreen: Auto focus suppressed successfully - it's tutorial responsibility to focus item.");
            }

            foodUpgradesText.text = BMLanguagePack.GetTranslatedString("TID_FOOD_UPGRADES");
        }

        private void Update()
        {
            this.UpdateInfo();

            // The step passed is frame time times 0.2, about 0.0033 at 60 fps, so the fill trails
            // changes in stored progress instead of jumping.
            currentEquipmentUpgrade = BMApplicationData.Lerp(currentEquipmentUpgrade, BMUserCareer.GetEquipmentProgress(), Time.deltaTime * 0.2f);
            equipmentUpgradeProgress.fillAmount = currentEquipmentUpgrade;
        }

        public override void onBack()
        {
            base.onBack();
            // Clearing every tutorial purchase flag lets a later visit auto-focus an item again.
            BMTutorialEquipment.tutorialEquipment_FryingPanBuy = false;
            BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy = false;
            BMTutorialEquipment.tutorialEquipment_BeefBuy = false;
            BMTutorialEquipment.tutorialEquipment_CheeseBuy = false;
            BMTutorialEquipment.tutorialEquipment_RollBuy = false;
        }

        private void UpdateInfo()
        {
            // Resetting to -1 makes the comparison below differ even when the selection is
            // unchanged.
            if (updateInfo)
                currentItem = -1;

            if (this.currentItem != equipmentScroll.GetCurrentItem())
            {
                this.currentItem = equipmentScroll.GetCurrentItem();

                var equipmentItem = equipmentScroll.items[this.currentItem];
                var equipmentParam = equipmentItem.GetEquipmentParam();

                titleText.text = BMLanguagePack.GetTranslatedString(BMEquipmentParam.name[equipmentItem.equipmentParamID]);

                switch (equipmentItem.informationType)
                {
                    case 0:
                        value1Text.text = BMLanguagePack.GetTranslatedString("TID_PRICE");
                        break;

                    case 1:
                        value1Text.text = BMLanguagePack.GetTranslatedString("TID_PORTIONS");
                        break;

                    default:
                        value1Text.text = BMLanguagePack.GetTranslatedString("TID_SPEEDUP");
                        break;
                }

                value1Text.gameObject.SetActive(true);
                value1Bar.gameObject.SetActive(true);

                value2Text.gameObject.SetActive(false);
                value2Bar.gameObject.SetActive(false);

                // currentLevel is one above the stored level, the level an upgrade would buy, and
                // is passed to the getters below to read that level's values.
                var currentLevel = equipmentParam.GetCurrentLevel() + 1;
                var upgradeSize = equipmentItem.GetUpgradeSize();

                // Three cases: not owned (stored level below zero) hides the value row and button;
                // a next level exists when currentLevel is below upgradeSize; otherwise the item
                // is at its last level.
                if (equipmentParam.GetCurrentLevel() < 0)
                {
                    value1Text.gameObject.SetActive(false);
                    value1Bar.gameObject.SetActive(false);
                    upgradeButton.gameObject.SetActive(false);
                    icon1.sprite = equipmentItem.upgradeIcon[0];
                }
                else
                if (currentLevel < upgradeSize)
                {
                    // value1a is the current value and value1b the next level's. Their difference
                    // is shown as the "+" figure.
                    float value1a = 0;
                    float value1b = 0;

                    if (equipmentItem.informationType == 0)
                    {
                        value1a = equipmentParam.GetPrice();
                        value1b = equipmentParam.GetPrice(currentLevel);
                        // Price bars span from the level-0 price to the last level's price.
                        value1Bar.maxValue = equipmentParam.GetPrice(upgradeSize - 1) - equipmentParam.GetPrice(0);
                    }
                    else
                    if (equipmentItem.informationType == 1)
                    {
                        value1a = equipmentParam.GetPortions();
                        value1b = equipmentParam.GetPortions(currentLevel);
                        value1Bar.maxValue = equipmentParam.GetPortions(upgradeSize - 1);
                    }
                    else
                    {
                        // Speed-up items use a flat 25 percent per level. At stored level 0,
                        // currentLevel 1 gives 25 and 50, shown as +25%, and with upgradeSize 4
                        // the bar spans 100.
                        value1a = 25.0f * currentLevel;
                        value1b = 25.0f * (currentLevel + 1);
                        value1Bar.maxValue = upgradeSize * 25.0f;
                    }
                    
                    var value1Up = value1b - value1a;
                    value1AddText.text = "+" + value1Up.ToString("0.#");

                    if (equipmentItem.informationType == 2)
                        value1AddText.text += "%";

                    if (!Mathf.Approximately(value1Bar.GetDestValue(), value1a))
                    {
                        const float start = 0.0f;

                        // Moves the price onto the same base as maxValue. With prices 2, 3 and 5
                        // for levels 0 to 2, a price of 3 fills 1 of a span of 3.
                        if (equipmentItem.informationType == 0)
                            value1a -= equipmentParam.GetPrice(0);

                        value1Bar.SetValue(value1a + start);
                    }

                    value1Bar.SetUpgrade(value1Up);

                    // This cached price is the amount Upgrade later charges, and the button shows
                    // it as plain text.
                    upgradeMoney = equipmentParam.GetUpgradePrice(currentLevel);
                    upgradeButton.gameObject.SetActive(true);
                    upgradeButtonText.text = "" + upgradeMoney;

                    // Affordability is checked only when the panel is rebuilt, not every frame.
                    if (UserCareer.Instance.HasMoney(upgradeMoney))
                        upgradeButton.interactable = true;
                    else
                        upgradeButton.interactable = false;

                    icon1.sprite = equipmentItem.GetUpgradeIcon();
                }
                else
                {
                    upgradeButton.gameObject.SetActive(false);

                    if (equipmentItem.informationType == 0)
                    {
                        value1Bar.maxValue = equipmentParam.GetPrice(upgradeSize - 1) - equipmentParam.GetPrice(0);
                        value1Bar.SetValue(equipmentParam.GetPrice() - equipmentParam.GetPrice(0));
                    }
                    else
                    if (equipmentItem.informationType == 1)
                    {
                        value1Bar.maxValue = equipmentParam.GetPortions(upgradeSize - 1);
                        value1Bar.SetValue(equipmentParam.GetPortions());
                    }
                    else
                    {
                        // At the last level, speed-up bars are measured in levels, derived from
                        // the item's level count, rather than in percent.
                        value1Bar.maxValue = equipmentParam.Count() - 2;
                        value1Bar.SetValue(equipmentParam.GetCurrentLevel());
                    }

                    // No further level exists, so the bar gets a zero upgrade and the "+" text is
                    // emptied.
                    value1Bar.SetUpgrade(0.0f);

                    value1AddText.text = "";
                    icon1.sprite = equipmentItem.GetUpgradeIcon();
                }

                updateInfo = false;
            }
        }

        public void Upgrade()
        {
            BMTutorialEquipment.UpgradeButton();

            BMSoundManager.PlaySound("menu2");

            // Uses currentItem from the last rebuild, so it relies on UpdateInfo having run at
            // least once.
            var currentItemId = equipmentScroll.items[this.currentItem].equipmentParamID;

            // Accept runs before the level changes, and the rebuild at the end then sets the bar
            // for the new level.
            value1Bar.Accept();
            
            var currentLevel = BMUserCareer.equipment[currentItemId].GetCurrentLevel();

            // The next level is unlocked and then made current, after which the scroll item
            // refreshes its own display.
            BMUserCareer.equipment[currentItemId].Unlock(currentLevel + 1);
            BMUserCareer.equipment[currentItemId].SetCurrentLevel(currentLevel + 1);
            equipmentScroll.items[this.currentItem].UpdateItem();

            UserCareer.Instance.TakeMoney(upgradeMoney);

            // Recomputes the career's overall equipment progress, which Update then eases the top
            // bar toward.
            BMUserCareer.UpdateEquipmentUpgrade();

            // Forces an immediate rebuild even though the selection is unchanged, so price, values
            // and button reflect the new level.
            updateInfo = true;
            UpdateInfo();
        }
    }
}
