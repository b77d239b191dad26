/*
 * Runs the shop's equipment tutorial. With tutorialEquipment_FryingPanBuy set, InitOvenUpgrade
 * locks scrolling and the back action, shows a hint card and disables the upgrade button. Update
 * then reacts to two static flags: activeCard, raised by ActiveCard, and upgrade, raised by
 * UpgradeButton. The first swaps the hint for the upgrade card, and the second resets everything
 * and shows a congratulation. Two more flags show a congratulation once the matching tea equipment
 * reaches level 1 after an upgrade press. Start resets before initialising, so state left in the
 * statics from an earlier visit is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    /// <summary>
    /// BMTutorialEquipment()
    /// - InitOvenUpgrade();
    /// - ResetTutorial(); // choose oven
    /// </summary>
	public class BMTutorialEquipment : MonoBehaviour
	{
        // "IsTutorial" activity
		public static bool tutorialEquipment_FryingPanBuy;
        public static bool tutorialEquipment_BurgerPlateBuy;
        public static bool tutorialEquipment_BeefBuy;
        public static bool tutorialEquipment_RollBuy;
        public static bool tutorialEquipment_CheeseBuy;
        
        
		public static bool isTutorial = false;
		
		public Scrollbar scrollbar;
		public ScrollRect scrollRect;
		public Button upgradeButton;
		
		public GameObject ovenSelectCard;
		public GameObject ovenUpgrade;
		public GameObject congratulationScreen;

		public static bool activeCard 	= false;
		public static bool upgrade 		= false;

		public Text ovenSelectCardText;
		public Text ovenUpgradeText;
		public Text congratulationBuyText;

		/// <summary>
		/// Card id copied into cardID when the tutorial starts; cardID is -1 whenever no card is
		/// singled out.
		/// </summary>
		public int selectOvenID = 0;
		public static int cardID = -1;

        void Start()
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
        
        // defines iterations for tutorial
        // for new player only oven's one
		public void InitOvenUpgrade()
		{
			if (tutorialEquipment_FryingPanBuy)
			{
				// The isTutorial check keeps a second call from setting up the locked screen again
				// once it is already in place.
				if (!isTutorial)
				{
					BMMenuBar.CanBack(false);

					isTutorial = true;

					ovenSelectCard.SetActive(true);
					ovenUpgrade.SetActive(false);
					ovenSelectCardText.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_SHOP_1");
					ovenUpgradeText.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_SHOP_2");

					scrollbar.value = 0.917f; // 6 cards
					scrollRect.enabled = false;

					cardID = selectOvenID;
					upgradeButton.interactable = false;
				}
			}
		}
        
        void Update()
        {
			if (isTutorial)
			{
				if (tutorialEquipment_FryingPanBuy)
				{
					if (activeCard)
					{
						if (upgrade)
						{
							// The reset must run before the congratulation because it hides
							// congratulationScreen; the other order would close the screen just
							// opened. Clearing the purchase flag keeps this branch from running
							// again.
							ResetTutorial();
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
						// Until a card is chosen, the upgrade button is locked again every frame.
						upgradeButton.interactable = false;
					}
				}
			}
			// These checks are not nested under isTutorial, so they run whenever their flag is
			// set. The beef check runs only while the burger-plate flag is off.
			if (tutorialEquipment_BurgerPlateBuy)
			{
				if (upgrade && BMUserCareer.equipment[BMEquipmentParam.eGreenTea].GetCurrentLevel() == 1)
				{
					ShowCongratulation("TID_TUTORIAL_SHOP_END_2");
				}
			}
			else
			if (tutorialEquipment_BeefBuy)
			{
				if (upgrade && BMUserCareer.equipment[BMEquipmentParam.eWhiteTea].GetCurrentLevel() == 1)
				{
					ShowCongratulation("TID_TUTORIAL_SHOP_END_3");
				}
			}
        }

        public void ShowCongratulation(string text)
		{
			// Clearing upgrade here makes each button press show the screen at most once, since
			// Update's level checks would otherwise hold true every frame.
			upgrade = false;

			congratulationBuyText.text = BMLanguagePack.GetTranslatedString(text);
			congratulationScreen.SetActive(true);
            BMMenuBar.CanBack(false);
		}
        
        // "OK" button on congratulation screen
		public void HideCongratulation()
		{
			congratulationScreen.SetActive(false);
			BMMenuBar.CanBack(true);
			BMSoundManager.PlaySound("menu1");
			UIScreen.Back();
		}
        
        // when "oven" item selected
		public static void ActiveCard()
		{
			// Ignored outside the tutorial, so choosing a card during normal shopping leaves no
			// flag behind.
			if (isTutorial)
			{
				activeCard = true;
			}
		}
        
        // when upgrade button pressed
        public static void UpgradeButton()
		{
			upgrade = true;
		}
	}
}
