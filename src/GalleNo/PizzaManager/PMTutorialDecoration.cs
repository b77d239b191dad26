/*
 * Shows a congratulation screen during the chair-purchase tutorial. When tutorialChairBuy is set
 * and UpgradeButton has been pressed, Update checks the chair decoration level; once it is 1, it
 * shows the translated message and disables the menu back button until HideCongratulation closes
 * the screen.
 */
using UnityEngine;

using UnityEngine.UI;

 

namespace GalleNo.PizzaManager

{
	public class PMTutorialDecoration : MonoBehaviour

	{
		public GameObject congratulationScreen;
		public Text congratulationBuyText;
		public static bool upgrade;
		
		void Start()
		{
			ResetTutorial();
		}

		public void ResetTutorial()
		{
			upgrade = false;
			congratulationScreen.SetActive(false);
		}
		
		void Update()
		{
			if (tutorialChairBuy)
			{
				if (upgrade)
				{
					// This is checked every frame, so the screen is shown again each frame while
					// both flags stay set and the level remains 1.
					if (PMUserCareer.decorationUpgrade[PMDecorationParam.eChair].GetCurrentLevel() == 1)
					{
						ShowCongratulation("TID_TUTORIAL_SHOP_END_4");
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
		
		public static void UpgradeButton()
		{
			upgrade = true;
		}
		
		public static bool tutorialChairBuy = false;
	}
}
