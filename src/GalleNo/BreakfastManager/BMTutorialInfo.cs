/*
 * Fills the tutorial overlay labels with translated text when the scene starts. Each step label
 * gets its own string ID, and one translated "continue" and one "skip" string are shared by every
 * button in the two arrays.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
	public class BMTutorialInfo : MonoBehaviour
	{
		//-----------------------------------
		// public variable
		//-----------------------------------

		public Text welcomeText;
		public Text takeCake;
		public Text createPizza;
		public Text bakePizza;
		public Text waitOven;
		public Text burnPizza;
		public Text givePizza;
		public Text giveJuice;
		public Text takeMoney;
		public Text customerTime;
		public Text tutorialCompleted;
		public Text upgradeNagScreen;
		public Text screen_IceMelting;
		public Text[] continueTexts;
		public Text[] skipTexts;

		//-----------------------------------
		// private functions
		//-----------------------------------

		public BMTutorialInfo()
		{
		}

		private string EnsureEnterAtEndOfString(string value)
		{
			// Adds a newline unless the last character already is one. "Hi" becomes "Hi\n" and
			// "Hi\n" is returned as is. For an empty string LastIndexOf gives -1, which equals
			// Length - 1, so it is returned with no newline.
			int num = value.LastIndexOf('\n');
			if (num != value.Length - 1)
			{
				return value + '\n';
			}
			return value;
		}

		private void Start()
		{
			takeCake.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_2", "default");
			createPizza.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_3", "default");
			bakePizza.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_4", "default");
			waitOven.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_11", "default");
			givePizza.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_5", "default");
			takeMoney.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_6", "default");
			giveJuice.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_7", "default");
			// Translated once and then assigned to every continue button, and the same is done
			// below for the skip buttons.
			string translatedString = BMLanguagePack.GetTranslatedString("TID_CONTINUE", "default");
			int num = continueTexts.Length;
			for (int i = 0; i < num; i++)
			{
				continueTexts[i].text = translatedString;
			}
			string translatedString2 = BMLanguagePack.GetTranslatedString("TID_SKIP", "default");
			int num2 = skipTexts.Length;
			for (int j = 0; j < num2; j++)
			{
				skipTexts[j].text = translatedString2;
			}
		}
	}
}
