/*
 * Guides shop purchase tutorials. For the oven, InitOvenUpgrade locks the scroll view and disables
 * the upgrade button. The static ActiveCard and UpgradeButton calls then move Update from the
 * select-card hint to the upgrade hint, and finally to a congratulation screen. Plate and ketchup
 * purchases only wait for UpgradeButton and a level of 1 before congratulating.
 */
using UnityEngine;

using UnityEngine.UI;
 

namespace GalleNo.PizzaManager

{
	public class PMTutorialEquipment : MonoBehaviour

	{
		public Scrollbar scrollbar;
		public ScrollRect scrollRect;
		public Button upgradeButton;
		public GameObject ovenSelectCard;
		public GameObject ovenUpgrade;
		public GameObject congratulationScreen;
		public Text ovenSelectCardText;
		public Text ovenUpgradeText;
		public Text congratulationBuyText;
		public int selectOvenID;
		public static bool tutorialOvenBuy;
		public static bool tutorialPlateBuy;
		public static bool tutorialKetchupBuy;
		public static bool isTutorial;
		public static bool activeCard;
		public static bool upgrade;
		public static int cardID = -1;
		
		void Start()
		{
			// Reset runs first so that isTutorial is false, which InitOvenUpgrade needs before it
			// can start the oven step.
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
			if (tutorialOvenBuy && !isTutorial)
			{
				PMMenuBar.CanBack(false);
				isTutorial = true;
				ovenSelectCard.SetActive(true);
				ovenUpgrade.SetActive(false);
				ovenSelectCardText.text = PMLanguagePack.GetTranslatedString("TID_TUTORIAL_SHOP_1");
				ovenUpgradeText.text = PMLanguagePack.GetTranslatedString("TID_TUTORIAL_SHOP_2");
				// The scroll is set to a fixed position and then frozen, so the player cannot move
				// away before selecting the card.
				scrollbar.value = 0.917f;
				scrollRect.enabled = false;
				cardID = selectOvenID;
				upgradeButton.interactable = false;
			}
		}
		
		void Update()
		{
			if (isTutorial && tutorialOvenBuy)
			{
				if (activeCard)
				{
					if (upgrade)
					{
						// ResetTutorial clears isTutorial and tutorialOvenBuy is cleared next, so
						// this branch runs only once.
						ResetTutorial();
						tutorialOvenBuy = false;
						PMMenuBar.CanBack(true);
						ShowCongratulation("TID_TUTORIAL_SHOP_END_1");
					} else
					{
						upgradeButton.interactable = true;
						ovenSelectCard.SetActive(false);
						ovenUpgrade.SetActive(true);
					}
				} else
				{
					upgradeButton.interactable = false;
				}
			}
			
			// Plate is checked before ketchup; while tutorialPlateBuy is set, the ketchup check
			// never runs.
			if (tutorialPlateBuy)
			{
				if (upgrade)
				{
					if (PMUserCareer.equipment[PMEquipmentParam.ePlate1].GetCurrentLevel() == 1)
					{
						ShowCongratulation("TID_TUTORIAL_SHOP_END_2");
					}
				}
			} else if (tutorialKetchupBuy)
			{
				if (upgrade)
				{
					if (PMUserCareer.equipment[PMEquipmentParam.eKetchup].GetCurrentLevel() == 1)
					{
						ShowCongratulation("TID_TUTORIAL_SHOP_END_3");
					}
				}
			}
		}
		
		public void ShowCongratulation(string text)
		{
			congratulationBuyText.text = PMLanguagePack.GetTranslatedString(text);
			congratulationScreen.SetActive(true);
			PMMenuBar.CanBack(false);
		}
		
		public void HideCongratulation()
		{
			congratulationScreen.SetActive(false);
			PMMenuBar.CanBack(true);
			PMSoundManager.PlaySound("menu1");
			UIScreen.Back();
		}
		
		public static void ActiveCard()
		{
			// Card taps outside the oven tutorial are ignored.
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
