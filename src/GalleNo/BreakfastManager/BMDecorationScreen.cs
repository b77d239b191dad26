/*
 * Drives the interior upgrade screen from the item selected in the decoration scroll: its title,
 * icons, waiting-time and tip-amount bars, and the price on the upgrade button. Upgrade applies
 * the purchase to the career data. The static updateInfo flag is raised by the scroll when an item
 * is activated and by Upgrade itself. It forces UpdateInfo to rebuild the panel on the next frame
 * even when the selected index has not changed. Update also eases the interior progress bar toward
 * the career's value on every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.BreakfastManager
{
	public class BMDecorationScreen : UIScreen 
	{
		/// <summary>
		/// Static so BMDecorationScroll.Active can request a refresh without a reference to this
		/// screen; UpdateInfo clears it after a rebuild.
		/// </summary>
		public static bool updateInfo = true;
		public Image interiorUpgradeProgress;
		public BMDecorationScroll decorationScroll;
		public Text interiorUpgradesText, titleText, waitingTimeText, tipAmountText;
		public Image icon1, icon2;
		public Button upgradeButton;
		public Text upgradeButtonText, waitingTimeValueText, tipAmountValueText;
		public BMUpgradeBar waitingTimeBar, tipAmountBar;

		public Sprite[] tableSprite, counterSprite;

		/// <summary>
		/// Index into decorationScroll.items of the item on display. The value -1 never equals a
		/// valid scroll index, so the next comparison always triggers a rebuild.
		/// </summary>
		private int currentItem=-1;
		private float upgradeWaitingTime, upgradeTipAmount, upgradeMoney;
		/// <summary>
		/// informationType of the item on display, kept so Upgrade knows whether to raise the level
		/// by one (type 0) or switch to selectedIcon (types 1 to 3).
		/// </summary>
		private int upgradeType = 0;
		private int selectedIcon=0;

		private float currentInteriorUpgrade=0f;

		void Awake()
		{
			SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);
		}

		public override void Start ()
		{
			base.Start();
			UIScreen.CurrentScreen = this;
			// The career values are recomputed before the bar maxima and current values are read
			// from them, and both bars start with no pending upgrade.
			BMUserCareer.UpdateInteriorUpgrade();
			BMUserCareer.UpdateWaitingTime();
			BMUserCareer.UpdateTipAmount();
			waitingTimeBar.maxValue = BMUserCareer.GetMaxWaitingTime();
			tipAmountBar.maxValue = BMUserCareer.GetMaxTipAmount();
			waitingTimeBar.SetValue( BMUserCareer.GetUpgradeWaitingTime() );
			tipAmountBar.SetValue( BMUserCareer.GetTipAmount() );
			waitingTimeBar.SetUpgrade(0f);
			tipAmountBar.SetUpgrade(0f);

			currentInteriorUpgrade = BMUserCareer.GetInteriorProgress();
			interiorUpgradeProgress.fillAmount = currentInteriorUpgrade;

			waitingTimeText.text = BMLanguagePack.GetTranslatedString("TID_WAITING_TIME");
			tipAmountText.text = BMLanguagePack.GetTranslatedString("TID_TIP_AMOUNT");
			interiorUpgradesText.text = BMLanguagePack.GetTranslatedString("TID_INTERIOR_UPGRADES");
			UpdateInfo();
		}

		void Update ()
		{
			UpdateInfo();
			// Eases the shown fill toward the career's interior progress through
			// BMApplicationData.Lerp, with a factor of Time.deltaTime*0.2.
			currentInteriorUpgrade = BMApplicationData.Lerp(currentInteriorUpgrade, BMUserCareer.GetInteriorProgress(), Time.deltaTime*0.2f);
			interiorUpgradeProgress.fillAmount = currentInteriorUpgrade;
		}

		private void UpdateInfo()
		{
			// Resetting to -1 forces the rebuild below even when the scroll index is unchanged,
			// for example right after a purchase.
			if(updateInfo == true)
			{
				currentItem = -1;
			}
			if(currentItem != decorationScroll.GetCurrentItem())
			{
				currentItem = decorationScroll.GetCurrentItem();
				BMUpgradeItem item = decorationScroll.items[currentItem];
				BMDecorationParam param = item.GetDecorationParam();
				titleText.text = BMLanguagePack.GetTranslatedString(BMDecorationParam.name[item.decorationParamID]);
				int type = item.informationType;
				upgradeType = type;
				// Type 0 is a levelled upgrade, and the panel previews the next level's waiting
				// time, tip amount and price while that level exists. For example, at level 2 with
				// Count() 4, level 3 is previewed. At level 3, nextLevel 4 equals Count(), so the
				// else branch hides the button and clears the pending change.
				if(type == 0)
				{
					icon1.gameObject.SetActive(true);
					icon2.gameObject.SetActive(false);
					WaitingTimeActive(true);
					TipAmountActive(true);
					int nextLevel = param.GetCurrentLevel()+1;
					if(nextLevel < param.Count())
					{
						upgradeWaitingTime = param.GetWaitingTime(nextLevel);
						upgradeTipAmount = param.GetTipAmount(nextLevel);	
						upgradeMoney = param.GetUpgradePrice(nextLevel);
						upgradeButton.gameObject.SetActive(true);
						upgradeButtonText.text = string.Empty+upgradeMoney;
						if(UserCareer.Instance.Money >= upgradeMoney)
						{
							upgradeButton.interactable = true;
						}
						else
						{
							upgradeButton.interactable = false;
						}
						waitingTimeBar.SetUpgrade(upgradeWaitingTime);
						tipAmountBar.SetUpgrade(upgradeTipAmount);
						waitingTimeValueText.text = ( upgradeWaitingTime >= 0f ? "+" + upgradeWaitingTime : "-" + upgradeWaitingTime );
						tipAmountValueText.text = ( upgradeTipAmount >= 0f ? "+" + upgradeTipAmount : "-" + upgradeTipAmount ); 
					}
					else
					{
						upgradeButton.gameObject.SetActive(false);
						waitingTimeBar.SetUpgrade(0f);
						tipAmountBar.SetUpgrade(0f);	
						waitingTimeValueText.text = string.Empty;
						tipAmountValueText.text = string.Empty;
					}
					icon1.sprite = item.GetUpgradeIcon();
				}
				else if(type == 1)
				{
					icon1.gameObject.SetActive(true);
					icon2.gameObject.SetActive(false);
					WaitingTimeActive(true);
					TipAmountActive(true);
					upgradeButton.gameObject.SetActive(true);
					int iconID = item.GetSelectedIcon();
					icon1.sprite = item.icon[iconID].gameObject.GetComponent<Image>().sprite;
					if(param.IsAvailable(iconID) == false)
					{						
						upgradeWaitingTime = param.GetWaitingTime(iconID);
						upgradeTipAmount = param.GetTipAmount(iconID);	
					}
					else
					{
						upgradeWaitingTime = 0f;
						upgradeTipAmount = 0f;
					}
					waitingTimeBar.SetUpgrade(upgradeWaitingTime);
					tipAmountBar.SetUpgrade(upgradeTipAmount);

					// A zero change leaves the text empty rather than showing +0, and a negative
					// value keeps its own minus sign.
					if(upgradeWaitingTime != 0f)
					{
						waitingTimeValueText.text = ( upgradeWaitingTime >= 0f ? "+" + upgradeWaitingTime : string.Empty + upgradeWaitingTime );
					}
					else
					{
						waitingTimeValueText.text = string.Empty;
					}
					if(upgradeTipAmount != 0f)
					{
						tipAmountValueText.text = ( upgradeTipAmount >= 0f ? "+" + upgradeTipAmount : string.Empty + upgradeTipAmount );
					}
					else
					{
						tipAmountValueText.text = string.Empty;
					}
					PrepareUpgradeButton(item, param);
				}
				else if(type == 2)
				{
					icon1.gameObject.SetActive(true);
					icon2.gameObject.SetActive(false);
					WaitingTimeActive(true);
					TipAmountActive(true);
					upgradeButton.gameObject.SetActive(true);
					int iconID = item.GetSelectedIcon();
					if(iconID >= 0 && iconID < counterSprite.Length)
					{
						icon1.sprite = counterSprite[iconID];
					}
					if(param.IsAvailable(iconID) == false)
					{						
						upgradeWaitingTime = param.GetWaitingTime(iconID);
						upgradeTipAmount = param.GetTipAmount(iconID);	
					}
					else
					{
						upgradeWaitingTime = 0f;
						upgradeTipAmount = 0f;
					}
					waitingTimeBar.SetUpgrade(upgradeWaitingTime);
					tipAmountBar.SetUpgrade(upgradeTipAmount);
					if(upgradeWaitingTime != 0f)
					{
						waitingTimeValueText.text = ( upgradeWaitingTime >= 0f ? "+" + upgradeWaitingTime : string.Empty+upgradeWaitingTime );
					}
					else
					{
						waitingTimeValueText.text = string.Empty;
					}
					if(upgradeTipAmount != 0f)
					{
						tipAmountValueText.text = ( upgradeTipAmount >= 0f ? "+" + upgradeTipAmount : string.Empty+upgradeTipAmount );
					}
					else
					{
						tipAmountValueText.text = string.Empty;
					}
					iconID = BMUserCareer.decorationUpgrade[BMDecorationParam.eKitchenTables].GetCurrentLevel();
					if(iconID >= 0 && iconID < tableSprite.Length)
					{
						icon2.sprite = tableSprite[iconID];
					}
					PrepareUpgradeButton(item, param);
				}
				else if(type == 3)
				{
					icon1.gameObject.SetActive(false);
					icon2.gameObject.SetActive(true);
					WaitingTimeActive(true);
					TipAmountActive(true);
					upgradeButton.gameObject.SetActive(true);
					int iconID = item.GetSelectedIcon();
					if(iconID >= 0 && iconID < tableSprite.Length)
					{
						icon2.sprite = tableSprite[iconID];
					}
					if(param.IsAvailable(iconID) == false)
					{						
						upgradeWaitingTime = param.GetWaitingTime(iconID);
						upgradeTipAmount = param.GetTipAmount(iconID);	
					}
					else
					{
						upgradeWaitingTime = 0f;
						upgradeTipAmount = 0f;
					}
					waitingTimeBar.SetUpgrade(upgradeWaitingTime);
					tipAmountBar.SetUpgrade(upgradeTipAmount);
					if(upgradeWaitingTime != 0f)
					{
						waitingTimeValueText.text = ( upgradeWaitingTime >= 0f ? "+" + upgradeWaitingTime : string.Empty + upgradeWaitingTime );
					}
					else
					{
						waitingTimeValueText.text = string.Empty;
					}
					if(upgradeTipAmount != 0f)
					{
						tipAmountValueText.text = ( upgradeTipAmount >= 0f ? "+" + upgradeTipAmount : string.Empty + upgradeTipAmount );
					}
					else
					{
						tipAmountValueText.text = string.Empty;
					}
					iconID = BMUserCareer.decorationUpgrade[BMDecorationParam.eKitchenCounter].GetCurrentLevel();
					if(iconID >= 0 && iconID < counterSprite.Length)
					{
						icon1.sprite = counterSprite[iconID];
					}
					PrepareUpgradeButton(item, param);
				}
				updateInfo = false;
			}
		}	

		/// <summary>
		/// Stores the chosen icon in selectedIcon for Upgrade to use. A variant that is not yet
		/// available shows its price and is enabled only when the player can afford it. An owned
		/// variant costs nothing: its button is hidden when it is already the current level, and
		/// otherwise shows the translated use label.
		/// </summary>
		private void PrepareUpgradeButton(BMUpgradeItem item, BMDecorationParam param)
		{
			int iconID = item.GetSelectedIcon();
			int levelID = param.GetCurrentLevel();
			selectedIcon = iconID;
			if(param.IsAvailable(iconID) == false)
			{
				upgradeMoney = param.GetUpgradePrice(selectedIcon);
				upgradeButtonText.text = string.Empty+upgradeMoney;
				if(UserCareer.Instance.Money >= upgradeMoney)
				{
					upgradeButton.interactable = true;
				}
				else
				{
					upgradeButton.interactable = false;
				}
			}
			else
			{
				upgradeMoney = 0f;	
				if(levelID == iconID)
				{
					upgradeButton.gameObject.SetActive(false);
				}
				else
				{
					upgradeButtonText.text = BMLanguagePack.GetTranslatedString("TID_USE");
					upgradeButton.interactable = true;
				}
			}
		}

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

		/// <summary>
		/// Money is taken using the upgradeMoney value left by the last UpdateInfo, which is 0 when
		/// switching to an owned variant. Setting updateInfo makes the next frame rebuild the panel
		/// for the new level.
		/// </summary>
		public void Upgrade()
		{
			GPGManager.CallAchivement("YOUR_ACHIEVEMENT_ID");
			BMTutorialDecoration.UpgradeButton();
			BMSoundManager.PlaySound("menu1");
			int paramID = decorationScroll.items[currentItem].decorationParamID;
			if(upgradeType == 0)
			{
				waitingTimeBar.Accept();
				tipAmountBar.Accept();
				int level = BMUserCareer.decorationUpgrade[paramID].GetCurrentLevel();
				BMUserCareer.decorationUpgrade[paramID].Unlock(level+1);
				BMUserCareer.decorationUpgrade[paramID].SetCurrentLevel(level+1);
			}
			else if(upgradeType == 1 || upgradeType == 2 || upgradeType == 3)
			{
				waitingTimeBar.Accept();
				tipAmountBar.Accept();
				BMUserCareer.decorationUpgrade[paramID].Unlock(selectedIcon);
				BMUserCareer.decorationUpgrade[paramID].SetCurrentLevel(selectedIcon);
			}
			decorationScroll.items[currentItem].UpdateItem();
			UserCareer.Instance.TakeMoney(upgradeMoney);
			BMUserCareer.UpdateInteriorUpgrade();
			updateInfo = true;
		}

		public override void onBack()
		{
			base.onBack();
			BMTutorialDecoration.tutorialChairBuy = false;
		}

	}
}
