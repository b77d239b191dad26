/*
 * Drives the interior decoration shop. Each frame it compares the item selected in the scroll list
 * with the one last shown. When they differ, or when the static updateInfo flag is set, it
 * rebuilds the title, the icons, the waiting-time and tip previews and the upgrade button. Upgrade
 * applies the previewed change to PMUserCareer.decorationUpgrade, charges upgradeMoney and sets
 * updateInfo, so the next frame redraws the panel with the new state. PMDecorationScroll.Active
 * also sets updateInfo when the selection changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.PizzaManager
{
	public class PMDecorationScreen : UIScreen
	{
		public Image interiorUpgradeProgress;
		
		public PMDecorationScroll decorationScroll;
		public Text interiorUpgradesText;

		public Text titleText;
		public Text waitingTimeText;
		public Text tipAmountText;

		/// <summary>
		/// Starts at -1 so the first UpdateInfo always counts as a change and fills the panel.
		/// </summary>
		private int currentItem = -1;

		public Image icon1;
		public Image icon2;
		
		public Button upgradeButton;
		public Text upgradeButtonText;

		public Text waitingTimeValueText;
		public Text tipAmountValueText;

		public PMUpgradeBar waitingTimeBar;
		public PMUpgradeBar tipAmountBar;
		
		public Sprite[] tableSprite;
		public Sprite[] counterSprite;

		/// <summary>
		/// These preview values are computed in UpdateInfo and kept for Upgrade. upgradeMoney is
		/// the exact amount Upgrade takes, and it is 0 for a variant the player already owns.
		/// </summary>
		private float upgradeWaitingTime;
		private float upgradeTipAmount;
		private float upgradeMoney;
		/// <summary>
		/// The information type of the item last shown. Upgrade uses it to choose between raising
		/// the level and selecting a variant.
		/// </summary>
		int upgradeType;
		/// <summary>
		/// Set only by PrepareUpgradeButton. It is the variant that Upgrade unlocks and selects for
		/// the icon types.
		/// </summary>
		int selectedIcon;
		
		/// <summary>
		/// This static flag is shared with PMDecorationScroll. When it is set, the next UpdateInfo
		/// rebuilds the panel even if the selected item has not changed.
		/// </summary>
		public static bool updateInfo = true;
		/// <summary>
		/// The fill shown on screen, which eases toward the real interior progress instead of
		/// jumping to it.
		/// </summary>
		float currentInteriorUpgrade;
		
		void Awake()
		{
			SceneManager.LoadScene(PMScenesList.MenuBar, LoadSceneMode.Additive);
		}		

		public override void Start ()
		{
			base.Start();
			
			CurrentScreen = this;
			
			PMUserCareer.UpdateInteriorUpgrade();
			PMUserCareer.UpdateWaitingTime();
			PMUserCareer.UpdateTipAmount();
			
			interiorUpgradesText.text = PMLanguagePack.GetTranslatedString("TID_INTERIOR_UPGRADES");
			
			// The maximum of each bar is set before its value. SetUpgrade(0) clears any preview
			// left over before UpdateInfo shows the selected item.
			waitingTimeBar.maxValue = PMUserCareer.GetMaxWaitingTime();
			tipAmountBar.maxValue = PMUserCareer.GetMaxTipAmount();
			waitingTimeBar.SetValue(PMUserCareer.GetUpgradeWaitingTime());
			tipAmountBar.SetValue(PMUserCareer.GetTipAmount());
			waitingTimeBar.SetUpgrade(0);
			tipAmountBar.SetUpgrade(0);
			
			currentInteriorUpgrade = PMUserCareer.GetInteriorProgress();
			interiorUpgradeProgress.fillAmount = currentInteriorUpgrade;
			
			waitingTimeText.text = PMLanguagePack.GetTranslatedString("TID_WAITING_TIME");
			tipAmountText.text = PMLanguagePack.GetTranslatedString("TID_TIP_AMOUNT");
			
			UpdateInfo();
		}

		void Update ()
		{
			UpdateInfo();
			
			// Each frame the displayed fill moves toward the current interior progress, using
			// Time.deltaTime * 0.2 as the step. A purchase therefore shows up as a gradual fill.
			currentInteriorUpgrade = PMApplicationData.Lerp(currentInteriorUpgrade, PMUserCareer.GetInteriorProgress(), Time.deltaTime * 0.2f);
			interiorUpgradeProgress.fillAmount = currentInteriorUpgrade;
		}
		
		void UpdateInfo()
		{
			// Resetting currentItem to -1 makes the comparison below fail, which forces a rebuild.
			if (updateInfo)
				currentItem = -1;
			
			if (currentItem != decorationScroll.GetCurrentItem())
			{
				currentItem = decorationScroll.GetCurrentItem();
				
				PMUpgradeItem item = decorationScroll.items[currentItem];
				PMDecorationParam param = item.GetDecorationParam();
				
				titleText.text = PMLanguagePack.GetTranslatedString(PMDecorationParam.name[item.decorationParamID]);
			
				int type = item.informationType;
				upgradeType = type;
				
				if (type == PMUpgradeItem.TYPE_NORMAL)
				{
					icon1.gameObject.SetActive(true);
					icon2.gameObject.SetActive(false);
					
					WaitingTimeActive(true);
					TipAmountActive(true);
					
					// This is the next level. For example, at level 2 with Count 4 the preview
					// shows level 3 and its price. At level 3, upgradeNum is 4, which is not below
					// 4, so the button is hidden as fully upgraded.
					int upgradeNum = param.GetCurrentLevel() + 1;
					
					if (upgradeNum < param.Count())
					{
						upgradeWaitingTime = param.GetWaitingTime(upgradeNum);
						upgradeTipAmount = param.GetTipAmount(upgradeNum);
						upgradeMoney = param.GetUpgradePrice(upgradeNum);	

						upgradeButton.gameObject.SetActive(true);
						upgradeButtonText.text = "" + upgradeMoney;
						
						// The button stays visible when the player cannot pay, but it is made
						// non-interactive.
						if (UserCareer.Instance.HasMoney(upgradeMoney))
							upgradeButton.interactable = true;
						else
							upgradeButton.interactable = false;
						
						waitingTimeBar.SetUpgrade(upgradeWaitingTime);
						tipAmountBar.SetUpgrade(upgradeTipAmount);

						// Non-negative deltas get an explicit sign, so 5 shows as "+5" while -3
						// shows as "-3".
						waitingTimeValueText.text = (upgradeWaitingTime >= 0.0f) ? "+" + upgradeWaitingTime : "" + upgradeWaitingTime;
						tipAmountValueText.text = (upgradeTipAmount >= 0.0f) ? "+" + upgradeTipAmount : "" + upgradeTipAmount;
					}
					else
					{
						upgradeButton.gameObject.SetActive(false);
						
						waitingTimeBar.SetUpgrade(0);
						tipAmountBar.SetUpgrade(0);

						waitingTimeValueText.text = "";
						tipAmountValueText.text = "";
					}
					
					icon1.sprite = item.GetUpgradeIcon();
				}
				else
				if (type == PMUpgradeItem.TYPE_ICON)
				{
					icon1.gameObject.SetActive(true);
					icon2.gameObject.SetActive(false);
					
					WaitingTimeActive(true);
					TipAmountActive(true);
					
					upgradeButton.gameObject.SetActive(true);
					
					int selectedIcon = item.GetSelectedIcon();

					icon1.sprite = item.icon[selectedIcon].gameObject.GetComponent<Image>().sprite;
					
					// Only a variant that is not yet available previews its stat changes. An owned
					// variant shows zero change and empty value labels.
					if (!param.IsAvailable(selectedIcon))
					{
						upgradeWaitingTime = param.GetWaitingTime(selectedIcon);
						upgradeTipAmount = param.GetTipAmount(selectedIcon);
					}
					else
					{
						upgradeWaitingTime = 0;
						upgradeTipAmount = 0;
					}

					waitingTimeBar.SetUpgrade(upgradeWaitingTime);
					tipAmountBar.SetUpgrade(upgradeTipAmount);

					if (upgradeWaitingTime != 0)
						waitingTimeValueText.text = (upgradeWaitingTime >= 0.0f) ? "+" + upgradeWaitingTime : "" + upgradeWaitingTime;
					else
						waitingTimeValueText.text = "";
					
					if (upgradeTipAmount != 0)
						tipAmountValueText.text = (upgradeTipAmount >= 0.0f) ? "+" + upgradeTipAmount : "" + upgradeTipAmount;
					else
						tipAmountValueText.text = "";

					PrepareUpgradeButton(item, param);
										
				}
				else
				if (type == PMUpgradeItem.TYPE_SECOND_ICON)
				{
					icon1.gameObject.SetActive(true);
					icon2.gameObject.SetActive(true);
					
					WaitingTimeActive(true);
					TipAmountActive(true);
					
					upgradeButton.gameObject.SetActive(true);
					
					int selectedIcon = item.GetSelectedIcon();
					
					// In this type, icon1 shows the selected counter variant and icon2 shows the
					// current kitchen table level. Indices out of range leave the earlier sprite
					// in place.
					if (selectedIcon >= 0 && selectedIcon < counterSprite.Length)
						icon1.sprite = counterSprite[selectedIcon];
					
					if (!param.IsAvailable(selectedIcon))
					{
						upgradeWaitingTime = param.GetWaitingTime(selectedIcon);
						upgradeTipAmount = param.GetTipAmount(selectedIcon);
					}
					else
					{
						upgradeWaitingTime = 0;
						upgradeTipAmount = 0;
					}

					waitingTimeBar.SetUpgrade(upgradeWaitingTime);
					tipAmountBar.SetUpgrade(upgradeTipAmount);

					if (upgradeWaitingTime != 0)
						waitingTimeValueText.text = (upgradeWaitingTime >= 0.0f) ? "+" + upgradeWaitingTime : "" + upgradeWaitingTime;
					else
						waitingTimeValueText.text = "";
					
					if (upgradeTipAmount != 0)
						tipAmountValueText.text = (upgradeTipAmount >= 0.0f) ? "+" + upgradeTipAmount : "" + upgradeTipAmount;
					else
						tipAmountValueText.text = "";

					int equipmentLevel = PMUserCareer.decorationUpgrade[PMDecorationParam.eKitchenTables].GetCurrentLevel();
					if (equipmentLevel >= 0 && equipmentLevel < tableSprite.Length)
						icon2.sprite = tableSprite[equipmentLevel];

					PrepareUpgradeButton(item, param);
					
				}
				else
				if (type == PMUpgradeItem.TYPE_SECOND_ICON_2)
				{
					icon1.gameObject.SetActive(true);
					icon2.gameObject.SetActive(true);
					
					WaitingTimeActive(true);
					TipAmountActive(true);
					
					upgradeButton.gameObject.SetActive(true);
					
					int selectedIcon = item.GetSelectedIcon();
					
					// This is the mirror of the previous branch. icon2 shows the selected table
					// variant and icon1 shows the current kitchen counter level.
					if (selectedIcon >= 0 && selectedIcon < tableSprite.Length)
						icon2.sprite = tableSprite[selectedIcon];

					if (!param.IsAvailable(selectedIcon))
					{
						upgradeWaitingTime = param.GetWaitingTime(selectedIcon);
						upgradeTipAmount = param.GetTipAmount(selectedIcon);
					}
					else
					{
						upgradeWaitingTime = 0;
						upgradeTipAmount = 0;
					}
					
					waitingTimeBar.SetUpgrade(upgradeWaitingTime);
					tipAmountBar.SetUpgrade(upgradeTipAmount);

					if (upgradeWaitingTime != 0)
						waitingTimeValueText.text = (upgradeWaitingTime >= 0.0f) ? "+" + upgradeWaitingTime : "" + upgradeWaitingTime;
					else
						waitingTimeValueText.text = "";
					
					if (upgradeTipAmount != 0)
						tipAmountValueText.text = (upgradeTipAmount >= 0.0f) ? "+" + upgradeTipAmount : "" + upgradeTipAmount;
					else
						tipAmountValueText.text = "";

					int equipmentLevel = PMUserCareer.decorationUpgrade[PMDecorationParam.eKitchenCounter].GetCurrentLevel();
					if (equipmentLevel >= 0 && equipmentLevel < counterSprite.Length)
						icon1.sprite = counterSprite[equipmentLevel];

					PrepareUpgradeButton(item, param);
				}
				
				// Cleared only after a rebuild, so a single request causes one refresh.
				updateInfo = false;
			}
		}
		
		/// <summary>
		/// Configures the button for icon-type items and stores the chosen variant in the
		/// selectedIcon field. If the variant is owned, it is free and labelled "use", and it is
		/// hidden when that variant is already the current level. If it is not owned, the button
		/// shows its price and is interactive only when the player has that much money.
		/// </summary>
		void PrepareUpgradeButton(PMUpgradeItem item, PMDecorationParam param)
		{
			int selectedIcon = item.GetSelectedIcon();
			int currentLevel = param.GetCurrentLevel();
			
			this.selectedIcon = selectedIcon;
			
			if (param.IsAvailable(selectedIcon))
			{
				upgradeMoney = 0;				
				upgradeButton.interactable = true;
				if (currentLevel == selectedIcon)
					upgradeButton.gameObject.SetActive (false);
				else	
					upgradeButtonText.text = PMLanguagePack.GetTranslatedString("TID_USE");
			}					
			else
			{
				upgradeMoney = param.GetUpgradePrice(selectedIcon);
				upgradeButtonText.text = "" + upgradeMoney;
				
				if (UserCareer.Instance.HasMoney(upgradeMoney))
					upgradeButton.interactable = true;
				else
					upgradeButton.interactable = false;
			}
		}
		
		void WaitingTimeActive(bool active)
		{
			waitingTimeText.gameObject.SetActive(active);
			waitingTimeBar.gameObject.SetActive(active);
		}
		
		void TipAmountActive(bool active)
		{
			tipAmountText.gameObject.SetActive(active);
			tipAmountBar.gameObject.SetActive(active);
		}
		
		public void Upgrade()
		{
			PMTutorialDecoration.UpgradeButton();

			PMSoundManager.PlaySound("menu1");
			// currentItem is the item drawn by the last UpdateInfo, so the upgrade always applies
			// to what the panel shows.
			int id = decorationScroll.items[currentItem].decorationParamID;
			
			if (upgradeType == PMUpgradeItem.TYPE_NORMAL)
			{
				// The previewed bar changes are accepted before the career data changes.
				waitingTimeBar.Accept();
				tipAmountBar.Accept();
				
				int currentLevel = PMUserCareer.decorationUpgrade[id].GetCurrentLevel();
				// The next level is unlocked and then made current, in that order.
				PMUserCareer.decorationUpgrade[id].Unlock(currentLevel + 1);
				PMUserCareer.decorationUpgrade[id].SetCurrentLevel(currentLevel + 1);
			}
			else
			if (upgradeType == PMUpgradeItem.TYPE_ICON ||
			    upgradeType == PMUpgradeItem.TYPE_SECOND_ICON ||
			    upgradeType == PMUpgradeItem.TYPE_SECOND_ICON_2)
			{
				waitingTimeBar.Accept();
				tipAmountBar.Accept();
				
				// For variant types, the variant stored by PrepareUpgradeButton is unlocked and
				// made current. This also covers selecting an owned variant, where upgradeMoney is
				// 0.
				PMUserCareer.decorationUpgrade[id].Unlock(selectedIcon);
				PMUserCareer.decorationUpgrade[id].SetCurrentLevel(selectedIcon);
			}
			
			decorationScroll.items[currentItem].UpdateItem();
						
			UserCareer.Instance.TakeMoney(upgradeMoney);			
			PMUserCareer.UpdateInteriorUpgrade();
			
			// Forces the next frame to rebuild the panel with the new level, price and
			// affordability.
			updateInfo = true;
			
		}
		
		public override void onBack()
		{
			base.onBack();
			
			// The chair-buy tutorial flag is cleared whenever the player leaves this screen.
			PMTutorialDecoration.tutorialChairBuy = false;
		}
		
	}
}
