/*
 * Decoration shop screen. A BMDecorationScroll list selects a BMUpgradeItem, and UpdateInfo fills
 * an info block for it: the name, icons, waiting time and tip amount previews, and an upgrade or
 * "use" button priced from its BMDecorationParam. Start refreshes the career values, sets up the
 * bars and builds the block once. Update reruns UpdateInfo every frame, but the block is only
 * rebuilt when the scroll selection changes or the static updateInfo flag is set. Update also
 * eases the interior bar toward the real progress. Upgrade applies the choice prepared by
 * UpdateInfo through the upgradeType, selectedIcon and upgradeMoney fields, then charges the
 * money.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.BurgerManager
{
    /// <summary>
    /// upgradeType 0 moves a decoration up level by level. Types 1–3 (picture, counter, table)
    /// instead pick a variant index, bought once and then switched to for free.
    /// </summary>
    public class BMDecorationScreen : UIScreen
    {
        // interior upgrade progress bar
        public Image interiorUpgradeProgress;

        // scroll view with exist upgrades
        public BMDecorationScroll decorationScroll;

        // interior upgrades text value
        public Text interiorUpgradesText;

        // upgrade title
        public Text titleText;

        // text 'waiting time'
        public Text waitingTimeText;

        // text 'tip amount'
        public Text tipAmountText;

        // image icon
        public Image icon1;

        // image icon 2
        public Image icon2;

        // upgrade button
        public Button upgradeButton;

        // text on the upgrade button
        public Text upgradeButtonText;

        // waiting time value
        public Text waitingTimeValueText;

        // tip amount value value
        public Text tipAmountValueText;

        // waiting time upgrade bar
        public BMUpgradeBar waitingTimeBar;

        // tip amount upgrade bar
        public BMUpgradeBar tipAmountBar;

        // tables sprites
        public Sprite[] tableSprite;

        // counter sprites
        public Sprite[] counterSprite;

        // static variable for updating info block
        public static bool updateInfo = true;

        // upgrade waiting time
        private float upgradeWaitingTime;

        // upgrade tip amount
        private float upgradeTipAmount;

        // upgrade money
        private float upgradeMoney;

        // upgrade type 0 - ribbon, 1 - picture, 2 - counter, 3 - table
        private int upgradeType;

        // selected icon
        private int selectedIcon;

        // current item
        private int currentItem = -1;

        // current interior upgrade
        private float currentInteriorUpgrade;

        void Awake()
        {
            // The menu bar is loaded additively in Awake, before Start runs.
            SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);
        }

        public override void Start()
        {
            base.Start();

            CurrentScreen = this;

            // update interior upgrade
            BMUserCareer.UpdateInteriorUpgrade();

            // update waiting time
            BMUserCareer.UpdateWaitingTime();

            // update tip amount
            BMUserCareer.UpdateTipAmount();

            // The bar maxima are set before their current values.
            waitingTimeBar.maxValue = BMUserCareer.GetMaxWaitingTime();
            tipAmountBar.maxValue = BMUserCareer.GetMaxTipAmount();

            waitingTimeBar.SetValue(BMUserCareer.GetUpgradeWaitingTime());
            tipAmountBar.SetValue(BMUserCareer.GetTipAmount());

            // No upgrade preview is shown until UpdateInfo sets one.
            waitingTimeBar.SetUpgrade(0.0f);
            tipAmountBar.SetUpgrade(0.0f);

            // update interiorUpgrade progress
            currentInteriorUpgrade = BMUserCareer.GetInteriorProgress();
            // The animated value starts at the real progress, so the bar does not animate on open;
            // it only eases after a later change.
            interiorUpgradeProgress.fillAmount = currentInteriorUpgrade;

            // set text
            waitingTimeText.text = BMLanguagePack.GetTranslatedString("TID_WAITING_TIME");
            tipAmountText.text = BMLanguagePack.GetTranslatedString("TID_TIP_AMOUNT");
            // The static labels are set once here, while UpdateInfo sets the item-dependent texts.
            interiorUpgradesText.text = BMLanguagePack.GetTranslatedString("TID_INTERIOR_UPGRADES");

            // The static updateInfo flag may already be set by BMDecorationScroll.Active, which
            // forces this first build.
            UpdateInfo();
        }

        void Update()
        {
            // This call is cheap on most frames because UpdateInfo does nothing unless the
            // selection changed or a rebuild was requested.
            UpdateInfo();

            // The step factor is Time.deltaTime * 0.2, which is about 0.0033 at 60 frames per
            // second, so the bar drifts slowly toward the new progress after an upgrade.
            currentInteriorUpgrade = BMApplicationData.Lerp(currentInteriorUpgrade, 
                BMUserCareer.GetInteriorProgress(), Time.deltaTime * 0.2f);
            interiorUpgradeProgress.fillAmount = currentInteriorUpgrade;
        }
        
        // update info block
        private void UpdateInfo()
        {
            // Setting currentItem to -1 guarantees a mismatch with any valid index, which forces a
            // full rebuild.
            if(updateInfo) currentItem = -1;
            if(currentItem != decorationScroll.GetCurrentItem())
            {
                currentItem = decorationScroll.GetCurrentItem();
                // The index comes from the scroll, whose Start clamps the starting item into
                // range.
                BMUpgradeItem item = decorationScroll.items[currentItem];
                BMDecorationParam param = item.GetDecorationParam();
                titleText.text = BMLanguagePack.GetTranslatedString(BMDecorationParam.name[item.decorationParamID]);

                int informationType = item.informationType;
                // Kept so that Upgrade knows which rule to apply to the last item shown.
                upgradeType = informationType;

                // ribbon
                if(informationType == 0)
                {
                    icon1.gameObject.SetActive(true);
                    icon2.gameObject.SetActive(false);

                    // waiting time
                    WaitingTimeActive(true);

                    // tip amount
                    TipAmountActive(true);

                    // Previews the next level. If the current level is 2 and Count() is 5, level 3
                    // is shown; at level 4, level 5 is not below 5, so the maximum branch hides
                    // the button. A current level of -1 previews level 0.
                    int upgradeLevel = param.GetCurrentLevel() + 1;
                    if(upgradeLevel < param.Count())
                    {
                        // get waiting time
                        upgradeWaitingTime = param.GetWaitingTime(upgradeLevel);
                        upgradeTipAmount = param.GetTipAmount(upgradeLevel);
                        upgradeMoney = param.GetUpgradePrice(upgradeLevel);
                        upgradeButton.gameObject.SetActive(true);
                        upgradeButtonText.text = "" + upgradeMoney;
                        // When money is short the price is still shown, but the button cannot be
                        // pressed.
                        if(UserCareer.Instance.Money >= upgradeMoney)
                            upgradeButton.interactable = true;
                        else
                            upgradeButton.interactable = false;

                        waitingTimeBar.SetUpgrade(upgradeWaitingTime);
                        tipAmountBar.SetUpgrade(upgradeTipAmount);

                        // Positive and zero values get an explicit "+"; negative values already
                        // carry their "-" sign.
                        waitingTimeValueText.text = upgradeWaitingTime >= 0.0f ? "+" + upgradeWaitingTime : "" + upgradeWaitingTime;
                        tipAmountValueText.text = upgradeTipAmount >= 0.0f ? "+" + upgradeTipAmount : "" + upgradeTipAmount;
                    }
                    else
                    {
                        // At the last level there is nothing to buy, so the button and both
                        // previews are cleared.
                        upgradeButton.gameObject.SetActive(false);
                        waitingTimeBar.SetUpgrade(0.0f);
                        tipAmountBar.SetUpgrade(0.0f);
                        waitingTimeValueText.text = string.Empty;
                        tipAmountValueText.text = string.Empty;
                    }

                    // set icon
                    icon1.sprite = item.GetUpgradeIcon();
                }
                // picture
                else if(informationType == 1)
                {
                    icon1.gameObject.SetActive(true);
                    icon2.gameObject.SetActive(false);

                    // waiting time
                    WaitingTimeActive(true);

                    // tip amount
                    TipAmountActive(true);

                    upgradeButton.gameObject.SetActive(true);

                    // This local hides the field of the same name; the field is set later in
                    // PrepareUpgradeButton.
                    int selectedIcon = item.GetSelectedIcon();
                    // The picture sprite is copied from the Image on the item's own icon entry for
                    // the chosen variant.
                    icon1.sprite = item.icon[selectedIcon].gameObject.GetComponent<Image>().sprite;

                    // Only a variant not yet owned previews its effects; an owned one shows no
                    // change.
                    if(!param.IsAvailable(selectedIcon))
                    {
                        // get waiting time
                        upgradeWaitingTime = param.GetWaitingTime(selectedIcon);
                        upgradeTipAmount = param.GetTipAmount(selectedIcon);
                    }
                    else
                    {
                        upgradeWaitingTime = 0.0f;
                        upgradeTipAmount = 0.0f;
                    }

                    waitingTimeBar.SetUpgrade(upgradeWaitingTime);
                    tipAmountBar.SetUpgrade(upgradeTipAmount);

                    // Unlike the level-based layout, zero deltas leave the value text blank.
                    if(upgradeWaitingTime != 0.0f)
                    {
                        waitingTimeValueText.text = upgradeWaitingTime >= 0.0f ? "+" + upgradeWaitingTime : "" + upgradeWaitingTime;
                    }
                    else
                    {
                        waitingTimeValueText.text = string.Empty;
                    }

                    if(upgradeTipAmount != 0.0f)
                    {
                        tipAmountValueText.text = upgradeTipAmount >= 0.0f ? "+" + upgradeTipAmount : "" + upgradeTipAmount;
                    }
                    else
                    {
                        tipAmountValueText.text = string.Empty;
                    }

                    // The button label, price and whether it can be pressed are decided by the
                    // owned, in-use or buyable state.
                    PrepareUpgradeButton(item, param);
                }
                // counter
                else if(informationType == 2)
                {
                    icon1.gameObject.SetActive(true);
                    icon2.gameObject.SetActive(false);

                    // waiting time
                    WaitingTimeActive(true);

                    // tip amount
                    TipAmountActive(true);

                    upgradeButton.gameObject.SetActive(true);

                    int selectedIcon = item.GetSelectedIcon();		
                    // An out-of-range index leaves the previous sprite in place.
                    if(selectedIcon >= 0 && selectedIcon < counterSprite.Length)
                        icon1.sprite = counterSprite[selectedIcon];

                    if(!param.IsAvailable(selectedIcon))
                    {
                        // get waiting time
                        upgradeWaitingTime = param.GetWaitingTime(selectedIcon);
                        upgradeTipAmount = param.GetTipAmount(selectedIcon);
                    }
                    else
                    {
                        upgradeWaitingTime = 0.0f;
                        upgradeTipAmount = 0.0f;
                    }

                    waitingTimeBar.SetUpgrade(upgradeWaitingTime);
                    tipAmountBar.SetUpgrade(upgradeTipAmount);

                    if(upgradeWaitingTime != 0.0f)
                    {
                        waitingTimeValueText.text = upgradeWaitingTime >= 0.0f ? "+" + upgradeWaitingTime : "" + upgradeWaitingTime;
                    }
                    else
                    {
                        waitingTimeValueText.text = string.Empty;
                    }

                    if(upgradeTipAmount != 0.0f)
                    {
                        tipAmountValueText.text = upgradeTipAmount >= 0.0f ? "+" + upgradeTipAmount : "" + upgradeTipAmount;
                    }
                    else
                    {
                        tipAmountValueText.text = string.Empty;
                    }

                    // set small table icon
                    selectedIcon = BMUserCareer.decorationUpgrade[BMDecorationParam.eKitchenTables].GetCurrentLevel();
                    // icon2's sprite follows the table level currently in use, read from
                    // eKitchenTables.
                    if(selectedIcon >= 0 && selectedIcon < tableSprite.Length)
                        icon2.sprite = tableSprite[selectedIcon];
                    PrepareUpgradeButton(item, param);
                }
                // table
                else if(informationType == 3)
                {
                    icon1.gameObject.SetActive(false);
                    icon2.gameObject.SetActive(true);

                    // waiting time
                    WaitingTimeActive(true);

                    // tip amount
                    TipAmountActive(true);

                    upgradeButton.gameObject.SetActive(true);

                    int selectedIcon = item.GetSelectedIcon();		
                    // The table layout shows the chosen table in icon2 and hides icon1.
                    if(selectedIcon >= 0 && selectedIcon < tableSprite.Length)
                        icon2.sprite = tableSprite[selectedIcon];

                    if(!param.IsAvailable(selectedIcon))
                    {
                        // get waiting time
                        upgradeWaitingTime = param.GetWaitingTime(selectedIcon);
                        upgradeTipAmount = param.GetTipAmount(selectedIcon);
                    }
                    else
                    {
                        upgradeWaitingTime = 0.0f;
                        upgradeTipAmount = 0.0f;
                    }

                    waitingTimeBar.SetUpgrade(upgradeWaitingTime);
                    tipAmountBar.SetUpgrade(upgradeTipAmount);

                    if(upgradeWaitingTime != 0.0f)
                    {
                        waitingTimeValueText.text = upgradeWaitingTime >= 0.0f ? "+" + upgradeWaitingTime : "" + upgradeWaitingTime;
                    }
                    else
                    {
                        waitingTimeValueText.text = string.Empty;
                    }

                    if(upgradeTipAmount != 0.0f)
                    {
                        tipAmountValueText.text = upgradeTipAmount >= 0.0f ? "+" + upgradeTipAmount : "" + upgradeTipAmount;
                    }
                    else
                    {
                        tipAmountValueText.text = string.Empty;
                    }

                    // set counter icon
                    selectedIcon = BMUserCareer.decorationUpgrade[BMDecorationParam.eKitchenCounter].GetCurrentLevel();
                    // icon1's sprite follows the counter level currently in use.
                    if(selectedIcon >= 0 && selectedIcon < counterSprite.Length)
                        icon1.sprite = counterSprite[selectedIcon];
                    PrepareUpgradeButton(item, param);
                }

                // Cleared after a rebuild, so later frames rebuild only when the selection
                // changes.
                updateInfo = false;
            }
        }

        // prepare the upgrade button for table, counter, picture
        private void PrepareUpgradeButton(BMUpgradeItem item, BMDecorationParam param)
        {
            int selectedIcon = item.GetSelectedIcon();
            int currentLevel = param.GetCurrentLevel();

            // Stored so that Upgrade applies the same variant that was previewed.
            this.selectedIcon = selectedIcon;

            // An owned variant costs nothing. If it is already in use the button is hidden;
            // otherwise it reads "use" and can always be pressed.
            if(param.IsAvailable(selectedIcon))
            {
                // Zero price, so the TakeMoney call in Upgrade charges nothing when switching to
                // an owned variant.
                upgradeMoney = 0.0f;

                // if this item use
                if(currentLevel == selectedIcon)
                {
                    upgradeButton.gameObject.SetActive(false);
                }
                else
                {
                    upgradeButtonText.text = BMLanguagePack.GetTranslatedString("TID_USE");
                    upgradeButton.interactable = true;
                }
            }
            else
            {
                // A variant not yet owned is priced by its own index, and the button can be
                // pressed only if it is affordable.
                upgradeMoney = param.GetUpgradePrice(this.selectedIcon);
                upgradeButtonText.text = "" + upgradeMoney;
                if(UserCareer.Instance.Money >= upgradeMoney)
                    upgradeButton.interactable = true;
                else
                    upgradeButton.interactable = false;
            }
        }

        /// <summary>
        /// Every call in this file passes true, so the label and bar are always shown together.
        /// </summary>
        private void WaitingTimeActive(bool active)
        {
            waitingTimeText.gameObject.SetActive(active);
            waitingTimeBar.gameObject.SetActive(active);
        }

        private void TipAmountActive(bool active)
        {
            tipAmountText.gameObject.SetActive(active);
            tipAmountBar.gameObject.SetActive(active);
        }
        		
        // on upgrade button pressed
        public void Upgrade()
        {
            // The tutorial is notified before anything else happens.
            BMTutorialDecoration.UpgradeButton();

            BMSoundManager.PlaySound("menu1");

            // currentItem comes from the last UpdateInfo rebuild, which is the item whose price
            // and preview are shown.
            int decorID = decorationScroll.items[currentItem].decorationParamID;

            // level upgrade
            if(upgradeType == 0)
            {
                // Accepting the bars commits the previewed change before the career data is
                // updated.
                waitingTimeBar.Accept();
                tipAmountBar.Accept();
                // A level-based upgrade unlocks and selects the next level, for example 2 to 3,
                // which matches the level previewed in UpdateInfo.
                int level = BMUserCareer.decorationUpgrade[decorID].GetCurrentLevel();
                BMUserCareer.decorationUpgrade[decorID].Unlock(level + 1);
                BMUserCareer.decorationUpgrade[decorID].SetCurrentLevel(level + 1);
            }
            else if(upgradeType == 1 || upgradeType == 2 || upgradeType == 3)
            {
                waitingTimeBar.Accept();
                tipAmountBar.Accept();

                // Variant types unlock the chosen index and make it the one in use.
                BMUserCareer.decorationUpgrade[decorID].Unlock(selectedIcon);
                BMUserCareer.decorationUpgrade[decorID].SetCurrentLevel(selectedIcon);
            }		

            // update item info
            decorationScroll.items[currentItem].UpdateItem();

            // Charges the amount prepared by UpdateInfo or PrepareUpgradeButton, which is 0 when
            // switching to an owned variant.
            UserCareer.Instance.TakeMoney(upgradeMoney);

            // update interior upgrade
            BMUserCareer.UpdateInteriorUpgrade();

            // Forces the next Update to rebuild the block from the new state, for example to show
            // the price of the following level.
            updateInfo = true;
        }

        public override void onBack()
        {
            base.onBack();

            // close tutorial chair
            BMTutorialDecoration.tutorialChairBuy = false;
        }
    }
}
