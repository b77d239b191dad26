/*
 * Runs the food and equipment upgrade screen. On start it loads the menu bar scene, refreshes
 * unlocks and chooses which card in the scroll list to focus. Each frame it eases an overall
 * progress bar toward the career's equipment progress and rebuilds the detail panel when the
 * selected card changes. The static updateInfo flag, set by BMEquipmentScroll.Active and by
 * Upgrade, forces that rebuild even when the selected index is unchanged. Upgrade spends the price
 * cached by the last rebuild and raises the selected equipment by one level. Tutorial buy flags,
 * which BMInfoScreen.GoToShop sets, stop automatic focusing and are cleared on back.
 */
using GalleNo.BreakfastManager.Share;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.BreakfastManager
{
	public class BMEquipmentScreen : UIScreen
	{
		public Image equipmentUpgradeProgress;
		public BMEquipmentScroll equipmentScroll;
		public Text foodUpgradesText;
		public Text titleText;
		public Text value1Text;
		public Text value2Text;
		public Text candyBuyDesc;
		public Image icon1;
		public Button upgradeButton;
		public Text upgradeButtonText;
		public Text value1AddText;
		public Text value2AddText;
		public BMUpgradeBar value1Bar;
		public BMUpgradeBar value2Bar;
		public GameObject defaultBuyBtn;
		public GameObject candyBuyBtn;
		/// <summary>
		/// Starts at -1 so that it differs from any valid scroll index, which makes the first
		/// UpdateInfo call build the panel.
		/// </summary>
		private int currentItem = -1;
		/// <summary>
		/// Price of the next level, cached by UpdateInfo and deducted by Upgrade, so Upgrade
		/// depends on UpdateInfo having run for the current card.
		/// </summary>
		private float upgradeMoney;
		/// <summary>
		/// Fraction shown on the overall bar, blended toward the real career progress in Update.
		/// </summary>
		private float currentEquipmentUpgrade;

		private void Awake()
		{
			// Additive loading places the menu bar over this scene instead of replacing it.
			SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);
		}

		public override void Start()
		{
			base.Start();
			CurrentScreen = this;
			// Unlocks and the upgrade total are recomputed before the progress is read, so the bar
			// starts at the refreshed value.
			BMUserCareer.CheckUnlockEquipment();
			BMUserCareer.UpdateEquipmentUpgrade();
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

			var unlocks = BMUserCareer.newUnlockList;
			// A pending tutorial purchase means the tutorial focuses its own card, so Start must
			// not pick one.
			var suppressFocus = BMTutorialEquipment.tutorialEquipment_FryingPanBuy ||
				BMTutorialEquipment.tutorialEquipment_BeefBuy ||
				BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy ||
				BMTutorialEquipment.tutorialEquipment_CheeseBuy ||
				BMTutorialEquipment.tutorialEquipment_RollBuy;

			Debug.LogFormat("EquipmentScreen: suppress auto focus: {0}", suppressFocus);
			Debug.LogFormat("EquipmentScreen: upgrades count: {0} [{1}]", unlocks.Count, string.Join(", ", unlocks.Select((x) => x.ToString()).ToArray<string>()));
			if (unlocks.Count > 0 && !suppressFocus)
			{
				// Maps each non-negative unlocked ID to the first scroll index whose
				// equipmentParamID matches it, or -1 if none does, and takes the smallest.
				// Example: unlocks [5, -1, 3], where ID 3 sits at index 4 and ID 5 at index 6,
				// give 6 and 4, so 4 is chosen. DefaultIfEmpty gives -1 when no ID is
				// non-negative.
				var equipItemID = unlocks.Where((x) => x >= 0).Select((x) => {
					for (var i = 0; i < equipmentScroll.items.Length; i++)
						if ((int)equipmentScroll.items[i].equipmentParamID == x)
							return i;
					return -1;
				}).DefaultIfEmpty(-1).Min();
				Debug.LogFormat("EquipmentScreen: Activate item on: {0}", equipItemID);
				// A -1 result, from an empty selection or an unmatched ID, falls back to the first
				// card.
				if (equipItemID < 0)
					equipItemID = 0;
				// ActiveItem queues a scroll to this card on the scroll's next Update, and Active
				// selects it now. In tutorial mode Active ignores every card except the tutorial's
				// cardID.
				BMEquipmentScroll.ActiveItem(equipItemID);
				equipmentScroll.Active(equipItemID);
			}
			else if (!suppressFocus)
			{
				Debug.LogFormat("EquipmentScreen: No new upgrades. Select first item on list");
				BMEquipmentScroll.ActiveItem(0);
				equipmentScroll.Active(0);
			} else
			{
				Debug.LogFormat("EquipmentScreen: Auto focus suppressed successfully - it's tutorial responsibility to focus item.");
			}
			foodUpgradesText.text = BMLanguagePack.GetTranslatedString("TID_FOOD_UPGRADES");
		}

		private void Update()
		{
			UpdateInfo();
			// Blends toward the career progress with factor Time.deltaTime * 0.2, which is about
			// 0.0033 per frame at 60 fps, so the bar creeps toward the new value.
			currentEquipmentUpgrade = BMApplicationData.Lerp(currentEquipmentUpgrade, BMUserCareer.GetEquipmentProgress(), Time.deltaTime * 0.2f);
			equipmentUpgradeProgress.fillAmount = currentEquipmentUpgrade;
		}

		public override void onBack()
		{
			base.onBack();
			// Clearing the flags means the next visit to this screen focuses a card automatically
			// again.
			BMTutorialEquipment.tutorialEquipment_FryingPanBuy = false;
			BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy = false;
			BMTutorialEquipment.tutorialEquipment_BeefBuy = false;
			BMTutorialEquipment.tutorialEquipment_CheeseBuy = false;
			BMTutorialEquipment.tutorialEquipment_RollBuy = false;
		}

		private void UpdateInfo()
		{
			// A pending rebuild invalidates the cached index, so the comparison below always
			// triggers.
			if (updateInfo)
				currentItem = -1;
			if (currentItem != equipmentScroll.GetCurrentItem())
			{
				currentItem = equipmentScroll.GetCurrentItem();
				// The scroll's current index is used directly on items, so it must be within
				// range.
				var scrollItem = equipmentScroll.items[currentItem];
				var equipmentParam = scrollItem.GetEquipmentParam();
				titleText.text = BMLanguagePack.GetTranslatedString(BMEquipmentParam.name[(int)scrollItem.equipmentParamID]);

				var kind = scrollItem.informationType;

				// The buttons are reset to the default layout on every rebuild, because the
				// fallback branch below swaps them.
				defaultBuyBtn.SetActive(true);
				candyBuyBtn.SetActive(false);
				candyBuyDesc.gameObject.SetActive(false);

				if (kind == EquipmentProgressKind.Price)
				{
					value1Text.text = BMLanguagePack.GetTranslatedString("TID_PRICE");
				}
				else if (kind == EquipmentProgressKind.Portions)
				{
					value1Text.text = BMLanguagePack.GetTranslatedString("TID_PORTIONS");
				}
				else if (kind == EquipmentProgressKind.Speedup)
				{
					value1Text.text = BMLanguagePack.GetTranslatedString("TID_SPEEDUP");
				}
				else
				{
					// Any kind other than Price, Portions and Speedup shows the candy purchase
					// layout. This path returns before updateInfo is cleared, so the panel is
					// rebuilt every frame while such a card is selected.
					defaultBuyBtn.SetActive(false);
					candyBuyBtn.SetActive(true);

					value1Text.gameObject.SetActive(false);
					value1Bar.gameObject.SetActive(false);
					value2Text.gameObject.SetActive(false);
					value2Bar.gameObject.SetActive(false);
					candyBuyDesc.gameObject.SetActive(true);

					icon1.sprite = scrollItem.upgradeIcon[0];

					candyBuyDesc.text = BMLanguagePack.GetTranslatedString("TID_CANDY_PORTIONS");
					return;
				}
				value1Text.gameObject.SetActive(true);
				value1Bar.gameObject.SetActive(true);
				value2Text.gameObject.SetActive(false);
				value2Bar.gameObject.SetActive(false);

				// level is the index of the next level. Example: current level 2 gives level 3,
				// and with size 5 an upgrade is still available.
				var level = equipmentParam.GetCurrentLevel() + 1;
				var size = scrollItem.GetUpgradeSize();

				// A negative current level marks locked equipment, which hides the value row and
				// the upgrade button.
				if (equipmentParam.GetCurrentLevel() < 0)//is locked
				{
					value1Text.gameObject.SetActive(false);
					value1Bar.gameObject.SetActive(false);
					upgradeButton.gameObject.SetActive(false);
					icon1.sprite = scrollItem.upgradeIcon[0];
				}
				else
				{
					// While the next level index is below the upgrade count, another upgrade
					// exists. Otherwise the card is at its top level.
					if (level < size)
					{
						var startvalue = 0f;
						var fullvalue = 0f;
						if (kind == EquipmentProgressKind.Price)
						{
							startvalue = equipmentParam.GetPrice();
							fullvalue = equipmentParam.GetPrice(level);
							// The Price bar is measured from the base price. Example: prices from
							// 10 to 30 give a maxValue of 20.
							value1Bar.maxValue = equipmentParam.GetPrice(size - 1) - equipmentParam.GetPrice(0);
						}
						else if (kind == EquipmentProgressKind.Portions)
						{
							startvalue = equipmentParam.GetPortions();
							fullvalue = equipmentParam.GetPortions(level);
							value1Bar.maxValue = equipmentParam.GetPortions(size - 1);
						}
						else
						{
							// Speedup uses fixed 25% steps. Example: level 2 gives a start of 50
							// and an end of 75, so the text reads "+25%", and the maximum is size
							// * 25.
							startvalue = 25f * level;
							fullvalue = 25f * (level + 1);
							value1Bar.maxValue = size * 25f;
						}
						var upgrade = fullvalue - startvalue;
						// The "0.#" format keeps at most one decimal: 2.5 prints "+2.5" and 3
						// prints "+3".
						value1AddText.text = "+" + upgrade.ToString("0.#");
						if (kind == EquipmentProgressKind.Speedup)
						{
							value1AddText.text += "%";
						}

						// SetValue is skipped when the bar's destination is already approximately
						// startvalue. For Price the value sent is shifted down by the base price,
						// matching the maxValue set above.
						if (!Mathf.Approximately(value1Bar.GetDestValue(), startvalue))
						{
							var priceBias = 0f;
							if (kind == EquipmentProgressKind.Price)
							{
								priceBias = -equipmentParam.GetPrice(0);
							}

							value1Bar.SetValue(startvalue + priceBias);
						}

						value1Bar.SetUpgrade(upgrade);
						upgradeMoney = equipmentParam.GetUpgradePrice(level);
						upgradeButton.gameObject.SetActive(true);
						upgradeButtonText.text = string.Empty + upgradeMoney;
						// Affordability is checked only when the panel is rebuilt, not every
						// frame.
						if (UserCareer.Instance.HasMoney(upgradeMoney))
						{
							upgradeButton.interactable = true;
						}
						else
						{
							upgradeButton.interactable = false;
						}
						icon1.sprite = scrollItem.GetUpgradeIcon();
					}
					else
					{
						// At the top level the button is hidden and the bar shows the current
						// value with no pending upgrade segment.
						upgradeButton.gameObject.SetActive(false);
						if (kind == EquipmentProgressKind.Price)
						{
							value1Bar.maxValue = equipmentParam.GetPrice(size - 1) -
								equipmentParam.GetPrice(0);
							value1Bar.SetValue(equipmentParam.GetPrice() -
								equipmentParam.GetPrice(0));
						}
						else if (kind == EquipmentProgressKind.Portions)
						{
							value1Bar.maxValue = equipmentParam.GetPortions(size - 1);
							value1Bar.SetValue(equipmentParam.GetPortions());
						}
						else
						{
							value1Bar.maxValue = equipmentParam.Count() - 2;
							value1Bar.SetValue(equipmentParam.GetCurrentLevel());
						}
						value1Bar.SetUpgrade(0);
						value1AddText.text = string.Empty;
						icon1.sprite = scrollItem.GetUpgradeIcon();
					}
				}
				// After this, later frames skip the rebuild until the selection changes or
				// updateInfo is set again.
				updateInfo = false;
			}
		}

		/// <summary>
		/// The steps run in this order: commit the bar's pending segment, unlock and set the next
		/// level, refresh the card, take the cached price, recompute career progress so that Update
		/// animates the top bar, then force an immediate rebuild for the new level.
		/// </summary>
		public void Upgrade()
		{
			GPGManager.CallAchivement("YOUR_ACHIEVEMENT_ID");
			BMTutorialEquipment.UpgradeButton();
			BMSoundManager.PlaySound("menu2");
			var equipment = (int)equipmentScroll.items[currentItem].equipmentParamID;
			value1Bar.Accept();
			var level = BMUserCareer.equipment[equipment].GetCurrentLevel();
			BMUserCareer.equipment[equipment].Unlock(level + 1);
			BMUserCareer.equipment[equipment].SetCurrentLevel(level + 1);
			equipmentScroll.items[currentItem].UpdateItem();
			UserCareer.Instance.TakeMoney(upgradeMoney);
			BMUserCareer.totalGameplayTime = 0f;
			BMUserCareer.UpdateEquipmentUpgrade();
			// Setting the flag before the direct call makes the panel show the new level in this
			// frame instead of the next one.
			updateInfo = true;
			UpdateInfo();
		}

		/// <summary>
		/// Static, so BMEquipmentScroll.Active can request a rebuild without holding a screen
		/// reference. It starts true so that the first frame builds the panel.
		/// </summary>
		public static bool updateInfo = true;
	}
}
