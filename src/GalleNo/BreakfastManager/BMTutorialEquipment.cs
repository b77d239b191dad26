/*
 * Guides the player through the equipment shop after the frying pan is bought, and shows
 * congratulation panels for the burger plate and beef purchases. Static flags set from outside or
 * by ActiveCard and UpgradeButton drive Update each frame: select the oven card first, then press
 * upgrade, then the congratulation panel. InitOvenUpgrade locks scrolling and the upgrade button
 * so only the oven card can be chosen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
	public class BMTutorialEquipment : MonoBehaviour
	{
		//-----------------------------------
		// static variable
		//-----------------------------------

		public static bool tutorialEquipment_FryingPanBuy;
		public static bool tutorialEquipment_BurgerPlateBuy;
		public static bool tutorialEquipment_BeefBuy;
		public static bool tutorialEquipment_RollBuy;
		public static bool tutorialEquipment_CheeseBuy;
		public static bool isTutorial;
		public static bool activeCard;
		public static bool upgrade;
		/// <summary>
		/// Card the tutorial expects the player to pick; -1 when no tutorial is running.
		/// </summary>
		public static int cardID = -1;

		//-----------------------------------
		// public variable
		//-----------------------------------

		public Scrollbar scrollbar;

		public ScrollRect scrollRect;

		public Button upgradeButton;

		public GameObject ovenSelectCard;

		public GameObject ovenUpgrade;

		public GameObject congratulationScreen;

		public Text ovenSelectCardText;

		public Text ovenUpgradeText;

		public Text congratulationBuyText;

		/// <summary>
		/// Set in the Inspector and copied to cardID when the frying-pan tutorial starts.
		/// </summary>
		public int selectOvenID;

		//-----------------------------------
		// public functions
		//-----------------------------------

		public BMTutorialEquipment()
		{
		}

		private void Start()
		{
			ResetTutorial();
			InitOvenUpgrade();
		}

		public void ResetTutorial()
		{
			activeCard = false;
			isTutorial = false;
			upgrade = false;
			scrollRect.enabled = true;
			cardID = -1;
			ovenSelectCard.SetActive(false);
			ovenUpgrade.SetActive(false);
			congratulationScreen.SetActive(false);
		}

		public void InitOvenUpgrade()
		{
			// Runs only once per tutorial: isTutorial blocks a second start until ResetTutorial
			// clears it.
			if (tutorialEquipment_FryingPanBuy && !isTutorial)
			{
				BMMenuBar.CanBack(false);
				isTutorial = true;
				ovenSelectCard.SetActive(true);
				ovenUpgrade.SetActive(false);
				ovenSelectCardText.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_SHOP_1", "default");
				ovenUpgradeText.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_SHOP_2", "default");
				// The scroll view is put at a fixed position and then locked so that position
				// stays in place.
				scrollbar.value = 0.3952982f;
				scrollRect.enabled = false;
				cardID = selectOvenID;
				// The upgrade button stays disabled until the card has been chosen.
				upgradeButton.interactable = false;
			}
		}

		private void Update()
		{
			if (isTutorial && tutorialEquipment_FryingPanBuy)
			{
				if (activeCard)
				{
					if (upgrade)
					{
						// ResetTutorial clears upgrade, so the burger and beef checks below do not
						// also fire in the same frame.
						ResetTutorial();
						// Clearing this flag stops InitOvenUpgrade from starting the tutorial
						// again when the screen is opened next time.
						tutorialEquipment_FryingPanBuy = false;
						BMMenuBar.CanBack(true);
						ShowCongratulation("TID_TUTORIAL_SHOP_END_1");
					}
					else
					{
						upgradeButton.interactable = true;
						ovenSelectCard.SetActive(false);
						ovenUpgrade.SetActive(true);
					}
				}
				else
				{
					upgradeButton.interactable = false;
				}
			}
			// Burger plate is checked before beef, so if both flags are set only the burger
			// message is shown; neither flag is cleared here, so the panel keeps being set each
			// frame while upgrade stays true.
			if (upgrade && tutorialEquipment_BurgerPlateBuy)
			{
				ShowCongratulation("TID_TUTORIAL_SHOP_END_2");
			}
			else if (upgrade && tutorialEquipment_BeefBuy)
			{
				ShowCongratulation("TID_TUTORIAL_SHOP_END_3");
			}
		}

		public void ShowCongratulation(string text)
		{
			congratulationBuyText.text = BMLanguagePack.GetTranslatedString(text, "default");
			congratulationScreen.SetActive(true);
			BMMenuBar.CanBack(false);
		}

		public void HideCongratulation()
		{
			congratulationScreen.SetActive(false);
			BMMenuBar.CanBack(true);
			BMSoundManager.PlaySound("menu1");
			UIScreen.Back();
		}

		public static void ActiveCard()
		{
			// Card choices made outside the tutorial are ignored.
			if (isTutorial)
			{
				activeCard = true;
			}
		}

		public static void UpgradeButton()
		{
			upgrade = true;
		}
	}
}
