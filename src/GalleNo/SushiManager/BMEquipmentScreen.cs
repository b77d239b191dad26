/*
 * Runs the food-equipment upgrade screen. On start it additively loads the menu bar scene and
 * refreshes the career unlock data. It then focuses a card in BMEquipmentScroll, unless a tutorial
 * purchase flag is set, in which case the tutorial chooses the card. Each frame, UpdateInfo
 * rebuilds the detail panel only when the scroll's selected index changes or the shared static
 * updateInfo flag asks for it. The overall progress fill eases toward the average of equipment and
 * interior progress. Upgrade raises the selected parameter's level, charges the price cached by
 * the last rebuild, and forces an immediate rebuild.
 */
namespace GalleNo.SushiManager
{
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.SceneManagement;
	using System.Linq;
	using System.Collections.Generic;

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
		/// A refresh request shared with BMEquipmentScroll.Active and with Upgrade. While it is
		/// true, UpdateInfo resets currentItem to -1, which forces a rebuild; the rebuild then sets
		/// it back to false.
		/// </summary>
		public static bool updateInfo = true;

		/// <summary>
		/// The items index that the panel currently shows. A value of -1 means nothing is shown
		/// yet, so the first UpdateInfo call always rebuilds.
		/// </summary>
		private int currentItem = -1;
		/// <summary>
		/// Set by UpdateInfo and charged by Upgrade, so it is only correct after a rebuild for the
		/// current card.
		/// </summary>
		private float upgradeMoney;

		/// <summary>
		/// The displayed fill. Update moves it toward the real progress gradually instead of
		/// jumping.
		/// </summary>
		private float currentEquipmentUpgrade = 0;

		private void Awake()
		{
			// The additive mode keeps this scene loaded and stacks the menu bar scene alongside
			// it.
			SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);
		}

		// Use this for initialization
		public override void Start()
		{
			base.Start();
			UIScreen.CurrentScreen = this;

			// Unlock checks and the upgrade refresh run before progress is read, so the first fill
			// includes anything unlocked since the last visit. For example, equipment 0.6 and
			// interior 0.2 give a fill of 0.4.
			BMUserCareer.CheckUnlockEquipment();

			BMUserCareer.UpdateEquipmentUpgrade ();
			currentEquipmentUpgrade = (BMUserCareer.GetEquipmentProgress () + BMUserCareer.GetInteriorProgress ()) / 2f;
			equipmentUpgradeProgress.fillAmount = currentEquipmentUpgrade;

			Debug.LogFormat ("EquipmentScreen: tutorialFryingPanBuy: {0}", BMTutorialEquipment.tutorialEquipment_FryingPanBuy);
			Debug.LogFormat ("EquipmentScreen: tutorialBurgerPlateBuy: {0}", BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy);
			Debug.LogFormat ("EquipmentScreen: tutorialBeefBuy: {0}", BMTutorialEquipment.tutorialEquipment_BeefBuy);
			Debug.LogFormat ("EquipmentScreen: tutorialFryingPanBuy: {0}", BMTutorialEquipment.tutorialEquipment_FryingPanBuy);
			Debug.LogFormat ("EquipmentScreen: tutorialCheeseBuy: {0}", BMTutorialEquipment.tutorialEquipment_CheeseBuy);
			Debug.LogFormat ("EquipmentScreen: isTutorial: {0}", BMTutorialEquipment.isTutorial);
			Debug.LogFormat ("EquipmentScreen: activeCard: {0}", BMTutorialEquipment.activeCard);
			Debug.LogFormat ("EquipmentScreen: upgrade: {0}", BMTutorialEquipment.upgrade);
			Debug.LogFormat ("EquipmentScreen: cardID: {0}", BMTutorialEquipment.cardID);

			// List of new upgrades/unlocks
			var upgradesIds = BMUserCareer.newUnlockList;

			// If tutorial started then do not focus on item - we suppress auto selection here
			// It;s tutorial responsibility to focus right upgrade ;-)
			var suppressAutoselect = BMTutorialEquipment.tutorialEquipment_FryingPanBuy
					|| BMTutorialEquipment.tutorialEquipment_BeefBuy
					|| BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy
					|| BMTutorialEquipment.tutorialEquipment_CheeseBuy
					|| BMTutorialEquipment.tutorialEquipment_RollBuy;

			Debug.LogFormat ("EquipmentScreen: suppress auto focus: {0}", suppressAutoselect);

			Debug.LogFormat ("EquipmentScreen: upgrades count: {0} [{1}]", 
				upgradesIds.Count,
				string.Join (", ", upgradesIds.Select (x => x.ToString())	.ToArray()));

			// Focuses the lowest scroll index among the new unlock IDs. For IDs [0,5,2], the Where
			// drops 0; 5 and 2 map to their positions in items, say 7 and 3, and Min picks 3. An
			// ID that matches no card maps to -1, which wins Min and is then clamped to 0. The
			// same happens when every ID is 0 or below, via DefaultIfEmpty.
			if (upgradesIds.Count > 0  && !suppressAutoselect) {
				int itemId = upgradesIds
					.Where (x => x > 0)
					.Select(x => 
						{
							for (int i = 0; i < equipmentScroll.items.Length; i++)
							{
								if (equipmentScroll.items [i].equipmentParamID == x)
									return i; 
							}
							return -1;
						})
					.DefaultIfEmpty(-1)
					.Min();


				Debug.LogFormat("EquipmentScreen: Activate item on: {0}", itemId);
				itemId = Mathf.Max (itemId, 0);
				// ActiveItem queues a scroll-to request that BMEquipmentScroll.Update handles;
				// Active selects the card immediately.
				BMEquipmentScroll.ActiveItem (itemId);
				equipmentScroll.Active (itemId);
			} else if (!suppressAutoselect) {
				Debug.LogFormat ("EquipmentScreen: No new upgrades. Select first item on list");
				BMEquipmentScroll.ActiveItem (0);
				equipmentScroll.Active (0);
			} else {
				Debug.LogFormat ("EquipmentScreen: Auto focus suppressed successfully - it's tutorial responsibility to focus item.");
			}

			foodUpgradesText.text = BMLanguagePack.GetTranslatedString ("TID_FOOD_UPGRADES");
		}

		// Update is called once per frame
		void Update()
		{
			UpdateInfo();

			// The interpolation factor is Time.deltaTime * 0.2, about 0.0033 per frame at 60 fps,
			// so the bar approaches its target slowly.
			currentEquipmentUpgrade = BMApplicationData.Lerp (currentEquipmentUpgrade, (BMUserCareer.GetEquipmentProgress () + BMUserCareer.GetInteriorProgress ()) / 2f, Time.deltaTime * 0.2f);
			equipmentUpgradeProgress.fillAmount = currentEquipmentUpgrade;
		}

		public override void onBack()
		{
			base.onBack();

			// Clearing all five purchase flags lets the next visit auto-select normally.
			BMTutorialEquipment.tutorialEquipment_FryingPanBuy = false;
			BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy = false;
			BMTutorialEquipment.tutorialEquipment_BeefBuy = false;
			BMTutorialEquipment.tutorialEquipment_CheeseBuy = false;
			BMTutorialEquipment.tutorialEquipment_RollBuy = false;
		}

		private void UpdateInfo()
		{
			if (updateInfo) currentItem = -1;
			if (currentItem != equipmentScroll.GetCurrentItem())
			{
				currentItem = equipmentScroll.GetCurrentItem();
				// currentItem comes straight from the scroll and indexes items without a range
				// check, so the scroll must hold a valid index.
				BMEquipmentItem item = equipmentScroll.items[currentItem];
				BMEquipmentParam param = item.GetEquipmentParam();
				titleText.text = BMLanguagePack.GetTranslatedString(BMEquipmentParam.name[item.equipmentParamID]);
				// informationType selects the layout. Type 0 shows speed-up and portions labels
				// with price values. Type 1 is the candy layout, which hides the bars and returns
				// early. Any other value shows only the speed-up label, with 25-point steps.
				int informationType = item.informationType;

				// Resets to the default buttons first, because a previous candy rebuild leaves the
				// candy button shown and the default one hidden.
				defaultBuyBtn.SetActive (true);
				candyBuyBtn.SetActive (false);
				candyBuyDesc.gameObject.SetActive (false);

				if (informationType == 0)
				{
					value1Text.text = BMLanguagePack.GetTranslatedString("TID_SPEEDUP");
					value2Text.text = BMLanguagePack.GetTranslatedString("TID_PORTIONS");
				}
				else if (informationType == 1)
				{
					// This branch clears the flag itself because it returns before the
					// end-of-method reset.
					updateInfo = false;

					defaultBuyBtn.SetActive (false);
					candyBuyBtn.SetActive (true);

					value1Text.gameObject.SetActive(false);
					value1Bar.gameObject.SetActive(false);
					value2Text.gameObject.SetActive(false);
					value2Bar.gameObject.SetActive(false);
	
					candyBuyDesc.gameObject.SetActive (true);

					icon1.sprite = item.upgradeIcon[1];
					candyBuyDesc.text = BMLanguagePack.GetTranslatedString("TID_CANDY_PORTIONS");
					return;
				}
				else
				{
					value1Text.text = BMLanguagePack.GetTranslatedString("TID_SPEEDUP");
				}
				value1Text.gameObject.SetActive(true);
				value1Bar.gameObject.SetActive(true);
				// The second row stays hidden unless the special case near the end shows it again.
				value2Text.gameObject.SetActive(false);
				value2Bar.gameObject.SetActive(false);
				
		
				// level is the next level to buy. For example, a current level of 2 gives level 3.
				// A current level below 0 takes the locked branch below, which hides the value row
				// and the button.
				int level = param.GetCurrentLevel() + 1;
				int size = item.GetUpgradeSize();

				// -1 case
				if (param.GetCurrentLevel() < 0)
				{
					value1Text.gameObject.SetActive(false);
					value1Bar.gameObject.SetActive(false);
					upgradeButton.gameObject.SetActive(false);

					icon1.sprite = item.upgradeIcon[0];
				}
				else
				{
					// An upgrade remains while level is less than GetUpgradeSize. Otherwise the
					// card is treated as maxed and the button is hidden.
					if (level < size)
					{
						float val1A = 0;
						float val1B = 0;
						if (informationType == 0)
						{
							val1A = param.GetPrice();
							val1B = param.GetPrice(level);
							
							value2Bar.maxValue = 2;
							// For example, size 4 gives a bar maximum of 100.
							value1Bar.maxValue = size * 25;
						}
						else if (informationType == 1)
						{
							val1A = param.GetPortions();
							val1B = param.GetPortions(level);
							
							value1Bar.maxValue = param.GetPortions(size - 1);
						}
						else
						{
							// For example, level 1 gives 25 and 50, so the add text reads "+25%".
							val1A = 25 * level;
							val1B = 25 * (level + 1);
							
							value1Bar.maxValue = size * 25;
						}
						
						float valUpgrade = val1B - val1A;

						// The "0.#" format keeps at most one decimal: 12.5 prints "+12.5" and 30
						// prints "+30".
						value1AddText.text = "+" + valUpgrade.ToString("0.#");
						if (informationType == 2)
						{
							value1AddText.text += "%";
						}

						// The bar is only re-set when its destination differs, so repeated
						// rebuilds do not restart its animation. For type 0, the level-0 price is
						// subtracted so the value is measured from the starting price.
						if (!Mathf.Approximately(value1Bar.GetDestValue(), val1A))
						{
							float moneyAdd = 0;
							if (informationType == 0)
							{
								moneyAdd = -param.GetPrice(0);
							}
							value1Bar.SetValue(val1A + moneyAdd);
						}
						value1Bar.SetUpgrade(valUpgrade);
						
						// Cached here so that Upgrade charges exactly the price shown on the
						// button.
						upgradeMoney = param.GetUpgradePrice(level);
						
						upgradeButton.gameObject.SetActive(true);
						upgradeButtonText.text = "" + upgradeMoney;
						// Upgrade itself does not check funds; this interactable state is the only
						// thing that blocks it.
						if (UserCareer.Instance.HasMoney(upgradeMoney)) upgradeButton.interactable = true;
						else upgradeButton.interactable = false;

						icon1.sprite = item.GetUpgradeIcon();
					}
					else
					{
						upgradeButton.gameObject.SetActive(false);
						
						if (informationType == 0)
						{
							value2Bar.maxValue = 2;
							value2Bar.SetValue(2);
							
							// The bar maximum is the parameter's Count() minus 3, and the bar is
							// filled to the current level.
							value1Bar.maxValue = param.Count() - 3;
							value1Bar.SetValue(param.GetCurrentLevel());
						}
						else if (informationType == 1)
						{
							value1Bar.maxValue = param.GetPortions(size - 1); 
							value1Bar.SetValue(param.GetPortions());
						}
						else
						{
							value1Bar.maxValue = param.Count() - 3;
							value1Bar.SetValue(param.GetCurrentLevel());
						}
						
						value1Bar.SetUpgrade(0f);
						value1AddText.text = string.Empty;

						icon1.sprite = item.GetUpgradeIcon();
					}
				}
				
				// Only equipment parameter 0 of type 2 gets this note, and only while its current
				// level is 0 (so the next level is 1).
				if (informationType == 2 && item.equipmentParamID == 0 && level == 1)
				{
					value2Text.text = BMLanguagePack.GetTranslatedString("TID_ADDITIONAL_SUSHI_MAT");
					value2Text.gameObject.SetActive(true);
				}
				updateInfo = false;
			}
		}
		
		// BUTTONS
		public void Upgrade()
		{

			// Accept is called on the bar before the level changes. Unlock and SetCurrentLevel
			// both receive the same next level.
			BMTutorialEquipment.UpgradeButton();
			BMSoundManager.PlaySound("menu2");
			int equipmentParamID = equipmentScroll.items[currentItem].equipmentParamID;
			value1Bar.Accept();
			int level = BMUserCareer.equipment[equipmentParamID].GetCurrentLevel();
			BMUserCareer.equipment[equipmentParamID].Unlock(level + 1);
			BMUserCareer.equipment[equipmentParamID].SetCurrentLevel(level + 1);
			equipmentScroll.items[currentItem].UpdateItem();
			// Charges the price cached by the last rebuild, which must belong to this same card.
			UserCareer.Instance.TakeMoney(upgradeMoney);

			BMUserCareer.UpdateEquipmentUpgrade ();
			// Forces an immediate rebuild so the new level, price and button state appear at once.
			updateInfo = true;
			UpdateInfo();

		}
	}
}
