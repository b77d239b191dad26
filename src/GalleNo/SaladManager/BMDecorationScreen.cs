/*
 * Interior upgrade screen. A BMDecorationScroll lists upgrade items, and the selected item drives
 * the title, the icons, the waiting-time and tip-amount bars, and the price or Use button.
 * UpdateInfo runs every frame but only rebuilds the panel when the scroll's current item differs
 * from the cached one or when the static updateInfo flag forces a refresh. The scroll's Active and
 * this screen's Upgrade both set that flag. Upgrade unlocks the chosen level, charges
 * upgradeMoney, recomputes career values and flags a refresh. The interior progress bar eases
 * toward the career's progress instead of jumping.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.SaladManager
{
	public class BMDecorationScreen : UIScreen
	{
		/// <summary>
		/// Static so that BMDecorationScroll can request a refresh. When true, UpdateInfo forgets
		/// the cached item and rebuilds on its next call, then clears it.
		/// </summary>
		public static bool updateInfo = true;

		public Image  interiorUpgradeProgress;
		public BMDecorationScroll decorationScroll;
		public Text interiorUpgradesText;
		public Text titleText;
		public Text waitingTimeText;
		public Text tipAmountText;
		public Image icon1;
		public Image icon2;
		public Button upgradeButton;
		public Text upgradeButtonText;
		public Text waitingTimeValueText;
		public Text tipAmountValueText;
		public BMUpgradeBar waitingTimeBar;
		public BMUpgradeBar tipAmountBar;
		public Sprite[] tableSprite;
		public Sprite[] counterSprite;

		// Upgrade variables
		private float upgradeWaitingTime;
		private float upgradeTipAmount;
		/// <summary>
		/// Price charged by Upgrade. It is zero when the selected level is already unlocked, so Use
		/// costs nothing.
		/// </summary>
		private float upgradeMoney;
		/// <summary>
		/// Copy of the item's informationType: 0 steps up one level, while 1 to 3 pick a level from
		/// the item's icons.
		/// </summary>
		private int upgradeType;
		/// <summary>
		/// Level index chosen on the item; PrepareUpgradeButton stores it and Upgrade unlocks it
		/// for types 1 to 3.
		/// </summary>
		private int selectedIcon;
		/// <summary>
		/// Displayed interior fill, eased toward the real progress each frame.
		/// </summary>
		private float currentInteriorUpgrade;

		/// <summary>
		/// Starts at -1 so the first UpdateInfo always differs from the scroll's index and builds
		/// the panel.
		/// </summary>
		private int currentItem = -1;

		#region Awake

		void Awake()
		{
			SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);
		}

		#endregion

		#region Init

		/// <summary>
		/// Start this instance.
		/// </summary>
		public override void Start()
		{
			base.Start();

			UIScreen.CurrentScreen = this;

			// Career values are recomputed before the bars read their maximums and current values.
			UserCareer.Instance.UpdateInteriorUpgrade();
			UserCareer.Instance.UpdateWaitingTime();
			UserCareer.Instance.UpdateTipAmount();

			waitingTimeBar.maxValue = UserCareer.Instance.GetMaxWaitingTime();
			tipAmountBar.maxValue = UserCareer.Instance.GetMaxTipAmount();

			waitingTimeBar.SetValue(UserCareer.Instance.GetUpgradeWaitingTime());
			tipAmountBar.SetValue(UserCareer.Instance.GetTipAmount());

			// A zero upgrade clears any preview; UpdateInfo then sets the preview for the selected
			// item.
			waitingTimeBar.SetUpgrade(0);
			tipAmountBar.SetUpgrade(0);

			currentInteriorUpgrade = UserCareer.Instance.GetInteriorProgress();
			interiorUpgradeProgress.fillAmount = currentInteriorUpgrade;

			waitingTimeText.text = BMLanguagePack.GetTranslatedString("TID_WAITING_TIME");
			tipAmountText.text = BMLanguagePack.GetTranslatedString("TID_TIP_AMOUNT");
			interiorUpgradesText.text = BMLanguagePack.GetTranslatedString("TID_INTERIOR_UPGRADES");

			UpdateInfo();

			// While a tutorial runs, scrolling and the back action are both disabled.
			if (TutorialSystem.Instance.IsTutorialActive)
			{
				decorationScroll.scrollRect.enabled = false;
				BMMenuBar.CanBack(false);
			}
		}

		#endregion

		#region Update

		/// <summary>
		/// Update this instance.
		/// </summary>
		private void Update()
		{
			UpdateInfo();

			// At 0.2 per second, moving the fill from 30% to 50% takes about one second.
			currentInteriorUpgrade = MathExtensions.InterpolateTowards(currentInteriorUpgrade, UserCareer.Instance.GetInteriorProgress(), Time.deltaTime * 0.2f);
			interiorUpgradeProgress.fillAmount = currentInteriorUpgrade;
		}

		/// <summary>
		/// Updates the info.
		/// </summary>
		private void UpdateInfo()
		{
			if (updateInfo == true)
			{
				currentItem = -1;
			}

			// Rebuilds only on a selection change or a forced refresh, so the per-frame call does
			// little otherwise.
			if (currentItem != decorationScroll.GetCurrentItem())
			{
				currentItem = decorationScroll.GetCurrentItem();

				// currentItem indexes items directly, so the scroll's index must be in range.
				BMUpgradeItem item = decorationScroll.items[currentItem];

				DecorationUpgradeDescriptor desc = DecorationUpgradeManager.Instance.GetDescriptor(item.decorationParamID);

				titleText.text = BMLanguagePack.GetTranslatedString(desc.TID);



				int type = item.informationType;
				upgradeType = type;

				//Increment
				if (type == 0)
				{
					icon1.gameObject.SetActive(true);
					icon2.gameObject.SetActive(false);

					WaitingTimeActive(true);
					TipAmountActive(true);

					int currLevel = (int)desc.Level;

					// With Count() levels the last index is Count()-1, and at that level nothing
					// is left to buy, so the button hides. For example, with Count() 4, levels 0
					// to 2 show a price and level 3 does not.
					if (currLevel < desc.Count() - 1)
					{
						upgradeWaitingTime = desc.WaitingTime;
						upgradeTipAmount = desc.TipAmount;
						upgradeMoney = desc.UpgradePrice;

						upgradeButton.gameObject.SetActive(true);

						upgradeButtonText.text = string.Empty + upgradeMoney;

						if (UserCareer.Instance.Money >= upgradeMoney)
						{
							upgradeButton.interactable = true;
						}
						else
						{
							upgradeButton.interactable = false;
						}


						waitingTimeBar.SetUpgrade(upgradeWaitingTime);
						tipAmountBar.SetUpgrade(upgradeTipAmount);

						// Non-negative values get a plus sign: 2.5 shows "+2.5", and -3 shows
						// "-3".
						waitingTimeValueText.text = upgradeWaitingTime >= 0 ? "+" + upgradeWaitingTime : string.Empty + upgradeWaitingTime;
						tipAmountValueText.text = upgradeTipAmount >= 0 ? "+" + upgradeTipAmount : string.Empty + upgradeTipAmount;
					}
					else
					{
						upgradeButton.gameObject.SetActive(false);

						waitingTimeBar.SetUpgrade(0);
						tipAmountBar.SetUpgrade(0);

						waitingTimeValueText.text = string.Empty;
						tipAmountValueText.text = string.Empty;
					}

					icon1.sprite = item.GetUpgradeIcon();
				}
				//Toggle
				else if (type == 1)
				{
					icon1.gameObject.SetActive(true);
					icon2.gameObject.SetActive(false);

					WaitingTimeActive(true);
					TipAmountActive(true);

					upgradeButton.gameObject.SetActive(true);

					// The selected icon's index doubles as the decoration level it represents.
					int sIcon = item.GetSelectedIcon();

					icon1.sprite = item.icon[sIcon].gameObject.GetComponent<Image>().sprite;

					DecorationUpgradeLevel level = (DecorationUpgradeLevel)sIcon;

					// An unlocked level previews no change; a locked one previews what unlocking
					// it would add.
					if (desc.IsLevelUnlocked(level) == false)
					{
						upgradeWaitingTime = desc.GetWaitingTime(level);
						upgradeTipAmount = desc.GetTipAmount(level);
					}
					else
					{
						upgradeWaitingTime = 0;
						upgradeTipAmount = 0;
					}



					waitingTimeBar.SetUpgrade(upgradeWaitingTime);
					tipAmountBar.SetUpgrade(upgradeTipAmount);

					// A zero delta shows no text rather than "+0".
					if (upgradeWaitingTime != 0)
					{
						waitingTimeValueText.text = upgradeWaitingTime >= 0 ? "+" + upgradeWaitingTime : string.Empty + upgradeWaitingTime;
					}
					else
					{
						waitingTimeValueText.text = string.Empty;
					}

					if (upgradeTipAmount != 0)
					{
						tipAmountValueText.text = upgradeTipAmount >= 0 ? "+" + upgradeTipAmount : string.Empty + upgradeTipAmount;
					}
					else
					{
						tipAmountValueText.text = string.Empty;
					}

					PrepareUpgradeButton(item, desc);
				}
				//Kitchen
				else if (type == 2)
				{
					// Type 2: icon1 shows the selected counter sprite, and icon2's sprite follows
					// the kitchen table's current level.
					icon1.gameObject.SetActive(true);
					icon2.gameObject.SetActive(false);

					WaitingTimeActive(true);
					TipAmountActive(true);

					upgradeButton.gameObject.SetActive(true);

					int iconIndex = item.GetSelectedIcon();

					// A sprite index outside the array leaves the previous sprite in place.
					if (iconIndex >= 0 && iconIndex < counterSprite.Length)
					{
						icon1.sprite = counterSprite[iconIndex];
					}

					DecorationUpgradeLevel level = (DecorationUpgradeLevel)iconIndex;

					if (desc.IsLevelUnlocked(level) == false)
					{
						upgradeWaitingTime = desc.GetWaitingTime(level);
						upgradeTipAmount = desc.GetTipAmount(level);
					}
					else
					{
						upgradeWaitingTime = 0;
						upgradeTipAmount = 0;
					}

					waitingTimeBar.SetUpgrade(upgradeWaitingTime);
					tipAmountBar.SetUpgrade(upgradeTipAmount);

					if (upgradeWaitingTime != 0)
					{
						waitingTimeValueText.text = upgradeWaitingTime >= 0 ? "+" + upgradeWaitingTime : string.Empty + upgradeWaitingTime;
					}
					else
					{
						waitingTimeValueText.text = string.Empty;
					}

					if (upgradeTipAmount != 0)
					{
						tipAmountValueText.text = upgradeTipAmount >= 0 ? "+" + upgradeTipAmount : string.Empty + upgradeTipAmount;
					}
					else
					{
						tipAmountValueText.text = string.Empty;
					}

					int currentIcon = (int)(DecorationUpgradeManager.Instance.GetDescriptor(DecorationItem.KitchenTable).Level);

					if (currentIcon >= 0 && currentIcon < tableSprite.Length)
					{
						icon2.sprite = tableSprite[currentIcon];
					}

					PrepareUpgradeButton(item, desc);
				}
				//Kitchen
				else if (type == 3)
				{
					// Type 3 mirrors type 2 with table and counter swapped: the selected table
					// goes in icon2, and icon1's sprite follows the counter's current level.
					icon1.gameObject.SetActive(false);
					icon2.gameObject.SetActive(true);

					WaitingTimeActive(true);
					TipAmountActive(true);

					upgradeButton.gameObject.SetActive(true);

					int iconIndex = item.GetSelectedIcon();

					if (iconIndex >= 0 && iconIndex < tableSprite.Length)
					{
						icon2.sprite = tableSprite[iconIndex];
					}

					DecorationUpgradeLevel level = (DecorationUpgradeLevel)iconIndex;


					if (desc.IsLevelUnlocked(level) == false)
					{
						upgradeWaitingTime = desc.GetWaitingTime(level);
						upgradeTipAmount = desc.GetTipAmount(level);
					}
					else
					{
						upgradeWaitingTime = 0;
						upgradeTipAmount = 0;
					}

					waitingTimeBar.SetUpgrade(upgradeWaitingTime);
					tipAmountBar.SetUpgrade(upgradeTipAmount);

					if (upgradeWaitingTime != 0)
					{
						waitingTimeValueText.text = upgradeWaitingTime >= 0 ? "+" + upgradeWaitingTime : string.Empty + upgradeWaitingTime;
					}
					else
					{
						waitingTimeValueText.text = string.Empty;
					}

					if (upgradeTipAmount != 0)
					{
						tipAmountValueText.text = upgradeTipAmount >= 0 ? "+" + upgradeTipAmount : string.Empty + upgradeTipAmount;
					}
					else
					{
						tipAmountValueText.text = string.Empty;
					}

					iconIndex = (int)(DecorationUpgradeManager.Instance.GetDescriptor(DecorationItem.KitchenCounter).Level);

					if (iconIndex >= 0 && iconIndex < counterSprite.Length)
					{
						icon1.sprite = counterSprite[iconIndex];
					}

					PrepareUpgradeButton(item, desc);
				}

				// Cleared only after a rebuild, so a flag set by Active or Upgrade is honoured on
				// the next call.
				updateInfo = false;
			}
		}

		/// <summary>
		/// Prepares the upgrade button.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <param name="param">Parameter.</param>
		private void PrepareUpgradeButton(BMUpgradeItem item, DecorationUpgradeDescriptor param)
		{
			// Three outcomes. If the selected level is the one in use, the button hides. If it is
			// unlocked but not in use, the button reads Use and costs 0. If it is locked, the
			// button shows its price and is enabled only when Money covers it.
			int selIconLevel = item.GetSelectedIcon();
			int currentLevel = (int)param.Level;

			selectedIcon = selIconLevel;

			if (param.IsLevelUnlocked((DecorationUpgradeLevel)selIconLevel))
			{
				upgradeMoney = 0;

				if (currentLevel == selIconLevel)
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
				upgradeMoney = param.GetUpgradePrice((DecorationUpgradeLevel)selectedIcon);

				upgradeButtonText.text = string.Empty + upgradeMoney;

				if (UserCareer.Instance.Money >= upgradeMoney)
				{
					upgradeButton.interactable = true;
				}
				else
				{
					upgradeButton.interactable = false;
				}
			}
		}

		#endregion

		/// <summary>
		/// Shows or hides the waiting-time label and its bar together; TipAmountActive does the
		/// same for the tip amount.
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

		#region Public methods

		/// <summary>
		/// Applies the choice shown by the last UpdateInfo. The bars commit their previews, the
		/// level is unlocked, upgradeMoney is deducted (0 for Use), and career totals are
		/// recomputed. Then updateInfo forces the panel to redraw with the new state.
		/// </summary>
		public void Upgrade()
		{
			BMSoundManager.PlaySound("menu1");

			DecorationItem type = decorationScroll.items[currentItem].decorationParamID;

			if (upgradeType == 0)
			{
				waitingTimeBar.Accept();
				tipAmountBar.Accept();

				DecorationUpgradeDescriptor descriptor = DecorationUpgradeManager.Instance.GetDescriptor(type);

				// Type 0 unlocks exactly the level after the current one.
				descriptor.UnlockLevel(descriptor.Level + 1);
			}
			else if (upgradeType == 1 || upgradeType == 2 || upgradeType == 3)
			{
				waitingTimeBar.Accept();
				tipAmountBar.Accept();

				DecorationUpgradeDescriptor descriptor = DecorationUpgradeManager.Instance.GetDescriptor(type);

				descriptor.UnlockLevel((DecorationUpgradeLevel)selectedIcon);
			}

			decorationScroll.items[currentItem].UpdateItem();

			// Deducts the price set by UpdateInfo or PrepareUpgradeButton, which is zero when
			// switching to an already unlocked level.
			UserCareer.Instance.TakeMoney(upgradeMoney);

			UserCareer.Instance.UpdateInteriorUpgrade();
			UserCareer.Instance.UpdateWaitingTime();
			UserCareer.Instance.UpdateTipAmount();

			Debug.LogFormat("Current Interior Progress: {0}, Waiting Time: {1}/{3}, TipAmount: {2}/{4}", UserCareer.Instance.GetInteriorProgress(), UserCareer.Instance.GetUpgradeWaitingTime(), UserCareer.Instance.GetTipAmount(), UserCareer.Instance.GetMaxWaitingTime(), UserCareer.Instance.GetMaxTipAmount());

			// The next frame's UpdateInfo rebuilds the panel, so the button and bars show the new
			// level.
			updateInfo = true;
		}

		/// <summary>
		/// Raises the back event.
		/// </summary>
		public override void onBack()
		{
			base.onBack();
		}

		#endregion
	}
}
