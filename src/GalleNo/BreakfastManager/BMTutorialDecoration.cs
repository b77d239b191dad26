/*
 * Shows a congratulation panel once the player buys the first chair decoration while the chair
 * tutorial flag is set. UpgradeButton sets a static flag, Update checks it with the chair's level
 * every frame, and ShowCongratulation and HideCongratulation block and then restore back
 * navigation around the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
	public class BMTutorialDecoration : MonoBehaviour
	{
		//-----------------------------------
		// static variable
		//-----------------------------------

		public static bool upgrade;
		/// <summary>
		/// Set outside this class; while false the Update check never shows the panel.
		/// </summary>
		public static bool tutorialChairBuy = false;

		//-----------------------------------
		// public variable
		//-----------------------------------

		public GameObject congratulationScreen;

		public Text congratulationBuyText;

		//-----------------------------------
		// public functions
		//-----------------------------------

		public BMTutorialDecoration()
		{
		}

		private void Start()
		{
			// Clears any upgrade press left in the static flag from an earlier screen.
			ResetTutorial();
		}

		public void ResetTutorial()
		{
			upgrade = false;
			congratulationScreen.SetActive(false);
		}

		private void Update()
		{
			// Level 1 of the chair upgrade is the state checked here; while all three conditions
			// hold, the panel is shown and its text set again each frame.
			if (tutorialChairBuy && upgrade && BMUserCareer.decorationUpgrade[BMDecorationParam.eChair].GetCurrentLevel() == 1)
			{
				ShowCongratulation("TID_TUTORIAL_SHOP_END_4");
			}
		}

		public void ShowCongratulation(string text)
		{
			congratulationBuyText.text = BMLanguagePack.GetTranslatedString(text, "default");
			congratulationScreen.SetActive(true);
			// Back navigation stays blocked until HideCongratulation turns it on again.
			BMMenuBar.CanBack(false);
		}

		public void HideCongratulation()
		{
			congratulationScreen.SetActive(false);
			BMMenuBar.CanBack(true);
			BMSoundManager.PlaySound("menu1");
			// Closing the panel also leaves the current screen.
			UIScreen.Back();
		}

		public static void UpgradeButton()
		{
			upgrade = true;
		}
	}
}
