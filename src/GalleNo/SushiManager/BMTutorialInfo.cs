/*
 * Fills the tutorial pop-up labels with translated strings once, at Start. It also writes one
 * shared continue caption and one shared skip caption into every label of the two arrays. The
 * texts for the welcome, completed, burn, customer-time and upgrade-reminder pop-ups go through
 * EnsureEnterAtEndOfString, so each ends with a line break.
 */
using UnityEngine.UI;
using UnityEngine;

namespace GalleNo.SushiManager
{
	public class BMTutorialInfo : MonoBehaviour
	{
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
        public Text juiceWait;
        public Text juicePour;
        public Text giveCandy;

		public Text[] continueTexts;
		public Text[] skipTexts;
		
        /// <summary>
        /// Appends a line break unless the last character already is one. For "Ready", LastIndexOf
        /// gives -1, not 4, so a break is added; text with a break only in the middle also gets
        /// one. For an empty value, -1 equals Length - 1, so nothing is appended.
        /// </summary>
        private string EnsureEnterAtEndOfString(string value) // emoji's hack :)
        {
            int lastIndex = value.LastIndexOf('\n');
            if (lastIndex != (value.Length-1))
            {
                return value + "\n";
            }
            
            return value;
        }
        
		void Start()
		{
			welcomeText.text = EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_1"));

			takeCake.text 		= BMLanguagePack.GetTranslatedString("TID_TUTORIAL_2");
			createPizza.text  	= BMLanguagePack.GetTranslatedString("TID_TUTORIAL_3");
			bakePizza.text  	= BMLanguagePack.GetTranslatedString("TID_TUTORIAL_4");
			waitOven.text  		= BMLanguagePack.GetTranslatedString("TID_TUTORIAL_11");
			givePizza.text  	= BMLanguagePack.GetTranslatedString("TID_TUTORIAL_5");
			takeMoney.text  	= BMLanguagePack.GetTranslatedString("TID_TUTORIAL_6");
			giveJuice.text  	= BMLanguagePack.GetTranslatedString("TID_TUTORIAL_7");
			tutorialCompleted.text  = EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_8"));
			burnPizza.text  	= EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_9"));
			customerTime.text  	= EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_10"));
            upgradeNagScreen.text = EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_12"));
            juicePour.text   = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_13");
            juiceWait.text   = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_14");
            giveCandy.text   = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_16");

			// Looked up once and shared by every continue label; the skip caption below works the
			// same way.
			string c = BMLanguagePack.GetTranslatedString("TID_CONTINUE");
			for (int i=0; i<continueTexts.Length; i++)
			{
				continueTexts[i].text = c;
			}
			
			string s = BMLanguagePack.GetTranslatedString("TID_SKIP");
			for (int i=0; i<skipTexts.Length; i++)
			{
				skipTexts[i].text = s;
			}
		}
	}
}
