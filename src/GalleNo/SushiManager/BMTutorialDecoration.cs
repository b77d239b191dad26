/*
 * Shows a one-off congratulation after the player's first decoration purchase during the shop
 * tutorial. While tutorialChairBuy is set, Update waits for the static upgrade flag raised by
 * UpgradeButton and for the bonsai decoration to reach level 1. It then shows the translated
 * message and blocks the menu bar's back action until HideCongratulation closes it and goes back a
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
	public class BMTutorialDecoration : MonoBehaviour
	{
		public GameObject congratulationScreen;
		public Text congratulationBuyText;
		public static bool upgrade = false;
        
		void Start()
		{
			ResetTutorial();
		}

		public void ResetTutorial()
		{
			upgrade = false;
			congratulationScreen.SetActive(false);
            BMMenuBar.CanBack(true);
		}
        
		
        public void ShowCongratulation(string text)
		{
			// Clearing the flag first keeps Update from showing the screen again on every frame.
			upgrade = false;

			congratulationBuyText.text = BMLanguagePack.GetTranslatedString(text);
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
        
        void Update()
        {
            if (tutorialChairBuy)
            {
                if (upgrade && BMUserCareer.decorationUpgrade[BMDecorationParam.eBonsaiTree].GetCurrentLevel() == 1)
                {
                    ShowCongratulation("TID_TUTORIAL_SHOP_END_4");
                }
            }
        }
        
        // when upgrade button pressed
        public static void UpgradeButton()
		{
			upgrade = true;
		}
        
        // "IsTutorial" activity
        public static bool tutorialChairBuy = false;
    }
}
