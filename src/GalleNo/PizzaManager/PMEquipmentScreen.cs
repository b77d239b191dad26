/*
 * Shows the details of the equipment card selected in the scroll list and lets the player buy its
 * next level. Start and Update read the overall equipment progress from PMUserCareer and ease the
 * progress image toward it. Each frame UpdateInfo compares its cached index with the scroll's
 * selected item and rebuilds the title, value bar, icon and upgrade button only when they differ
 * or when the static updateInfo flag forces it. The scroll sets that flag when a card is selected,
 * and Upgrade sets it after a purchase. Upgrade raises the item's level, charges the price that
 * UpdateInfo last stored in upgradeMoney, then redraws.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.PizzaManager
{
    public class PMEquipmentScreen : UIScreen
    {
        public Image equipmentUpgradeProgress;
        public PMEquipmentScroll equipmentScroll;
        public Text foodUpgradesText;

        public Text titleText;
        public Text value1Text;
        public Text value2Text;

        public Image icon1;

        public Button upgradeButton;
        public Text upgradeButtonText;

        public Text value1AddText;
        public Text value2AddText;

        public PMUpgradeBar value1Bar;
        public PMUpgradeBar value2Bar;

        /// <summary>
        /// Shared with PMEquipmentScroll.Active: while true, the next UpdateInfo call resets the
        /// cached index and redraws the panel even if the selection did not change.
        /// </summary>
        public static bool updateInfo = true;
        /// <summary>
        /// Price of the next level, set by UpdateInfo when an upgrade is possible; Upgrade charges
        /// exactly this amount, so it has to be refreshed before the button can be pressed.
        /// </summary>
        private float upgradeMoney;

        /// <summary>
        /// Index of the scroll item the panel was last drawn for; -1 means nothing drawn yet, which
        /// forces the next redraw.
        /// </summary>
        private int currentItem = -1;

        /// <summary>
        /// Displayed progress value, eased toward the real equipment progress each frame instead of
        /// jumping to it.
        /// </summary>
        private float currentEquipmentUpgrade;

        private void Awake()
        {
            // Adds the menu bar scene on top of this one so both are loaded together.
            SceneManager.LoadScene(PMScenesList.MenuBar, LoadSceneMode.Additive);
        }

        public override void Start()
        {
            base.Start();

            CurrentScreen = this;

            // Unlocks and the upgrade total are recomputed before the progress is read, so the bar
            // starts at the stored progress instead of easing toward it.
            PMUserCareer.CheckUnlockEquipment();
            PMUserCareer.UpdateEquipmentUpgrade();
            currentEquipmentUpgrade = PMUserCareer.GetEquipmentProgress();
            equipmentUpgradeProgress.fillAmount = currentEquipmentUpgrade;

            foodUpgradesText.text = PMLanguagePack.GetTranslatedString("TID_FOOD_UPGRADES");
        }

        private void Update()
        {
            UpdateInfo();

            // The blend factor is Time.deltaTime * 0.2, about 0.0033 per frame at 60 fps, so after
            // an upgrade the bar catches up gradually.
            currentEquipmentUpgrade = PMApplicationData.Lerp(currentEquipmentUpgrade, PMUserCareer.GetEquipmentProgress(), Time.deltaTime * 0.2f);
            equipmentUpgradeProgress.fillAmount = currentEquipmentUpgrade;
        }

        public override void onBack()
        {
            base.onBack();

            // Leaving clears the tutorial purchase flags that PMInfoScreen.GoToShop sets, so a
            // later visit starts without them.
            PMTutorialEquipment.tutorialOvenBuy = false;
            PMTutorialEquipment.tutorialPlateBuy = false;
            PMTutorialEquipment.tutorialKetchupBuy = false;
        }

        private void UpdateInfo()
        {
            if (updateInfo)
            {
                // Forcing -1 makes the comparison below treat the current selection as new.
                currentItem = -1;
            }

            if (currentItem != equipmentScroll.GetCurrentItem())
            {
                currentItem = equipmentScroll.GetCurrentItem();
                PMEquipmentItem item = equipmentScroll.items[currentItem];
                PMEquipmentParam param = item.GetEquipmentParam();

                // The item's parameter ID indexes the static name table, and the entry is used as
                // a translation key.
                titleText.text = PMLanguagePack.GetTranslatedString(PMEquipmentParam.name[item.equipmentParamID]);

                // informationType 0 shows price values; any other value shows portions.
                int infoType = item.informationType;
                if (infoType == 0)
                {
                    value1Text.text = PMLanguagePack.GetTranslatedString("TID_PRICE");
                }
                else
                {
                    value1Text.text = PMLanguagePack.GetTranslatedString("TID_PORTIONS");
                }
                // Defaults for every redraw: the first value row is visible and the second row
                // hidden; the branches below may hide the first row again.
                value1Text.gameObject.SetActive(true);
                value1Bar.gameObject.SetActive(true);

                value2Text.gameObject.SetActive(false);
                value2Bar.gameObject.SetActive(false);

                // Stored levels are zero-based, so currentLevel here is the index of the next
                // level; e.g. stored level 1 gives 2, and with an upgrade size of 4 that next
                // level exists.
                int currentLevel = param.GetCurrentLevel() + 1;
                int upgradeSize = item.GetUpgradeSize();

                // A stored level below zero means the equipment is not owned yet: the value row
                // and the upgrade button are hidden and the first upgrade icon is shown.
                if (param.GetCurrentLevel() < 0) //hide
                {
                    value1Text.gameObject.SetActive(false);
                    value1Bar.gameObject.SetActive(false);
                    upgradeButton.gameObject.SetActive(false);

                    icon1.sprite = item.upgradeIcon[0];
                }
                else if (currentLevel < upgradeSize)
                {
                    // An upgrade is available: the bar's maximum is the value at the last level
                    // (upgradeSize - 1), and delta is the gain from the current to the next level;
                    // e.g. a price of 10 now and 12 next shows "+2".
                    float currentValue = 0;
                    float nextValue = 0;

                    if (infoType == 0)
                    {
                        currentValue = param.GetPrice();
                        nextValue = param.GetPrice(currentLevel);
                        value1Bar.maxValue = param.GetPrice(upgradeSize - 1);
                    }
                    else
                    {
                        currentValue = param.GetPortions();
                        nextValue = param.GetPortions(currentLevel);
                        value1Bar.maxValue = param.GetPortions(upgradeSize - 1);
                    }
                    float delta = nextValue - currentValue;
                    value1AddText.text = "+" + delta;

                    // The bar's value is only set when its target differs from the current value,
                    // so a redraw with an unchanged value leaves the bar as it is.
                    if (!Mathf.Approximately(value1Bar.GetDestValue(), currentValue))
                    {
                        value1Bar.SetValue(currentValue);
                    }

                    // Passes the pending gain to the bar; Upgrade calls value1Bar.Accept when the
                    // level is bought.
                    value1Bar.SetUpgrade(delta);

                    upgradeMoney = param.GetUpgradePrice(currentLevel);
                    upgradeButton.gameObject.SetActive(true);
                    upgradeButtonText.text = "" + upgradeMoney;
                    // The button is clickable only when UserCareer.Instance.HasMoney approves
                    // upgradeMoney; this is checked on each redraw, not every frame.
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
                    // Maximum level reached: no button, the bar shows the current value against
                    // the last level's value, and no gain is shown.
                    upgradeButton.gameObject.SetActive(false);
                    if (infoType == 0)
                    {
                        value1Bar.maxValue = param.GetPrice(upgradeSize - 1);
                        value1Bar.SetValue(param.GetPrice());
                    }
                    else
                    {
                        value1Bar.maxValue = param.GetPortions(upgradeSize - 1);
                        value1Bar.SetValue(param.GetPortions());
                    }
                    value1Bar.SetUpgrade(0);

                    value1AddText.text = "";
                    icon1.sprite = item.GetUpgradeIcon();
                }

                // Clearing the flag stops later frames from redrawing until the selection changes
                // or a caller sets the flag again.
                updateInfo = false;
            }
        }

        /// <summary>
        /// Buys the next level of the selected item using currentItem and upgradeMoney from the
        /// last UpdateInfo: it unlocks and sets the stored level plus one, refreshes the card,
        /// charges the money, recomputes the overall progress and redraws at once so the panel and
        /// button match the new level.
        /// </summary>
        public void Upgrade()
        {
            PMTutorialEquipment.UpgradeButton();
            PMSoundManager.PlaySound("menu2");
            int id = equipmentScroll.items[currentItem].equipmentParamID;
            value1Bar.Accept();

            // Unlock and SetCurrentLevel both receive the old level plus one; e.g. stored level 2
            // becomes 3.
            int currentLevel = PMUserCareer.equipment[id].GetCurrentLevel();
            PMUserCareer.equipment[id].Unlock(currentLevel + 1);
            PMUserCareer.equipment[id].SetCurrentLevel(currentLevel + 1);

            equipmentScroll.items[currentItem].UpdateItem();

            // Money is taken after the level change, using the price stored when the panel was
            // last drawn.
            UserCareer.Instance.TakeMoney(upgradeMoney);

            PMUserCareer.UpdateEquipmentUpgrade();
            // Redraws right away instead of waiting for the next Update.
            updateInfo = true;
            UpdateInfo();
        }
    }
}
