/*
 * Fills the tutorial hint labels with translated text by looking up fixed TID_TUTORIAL_ keys in
 * PMLanguagePack. The key numbers do not follow the field order: waitOven uses 11, burnPizza 9 and
 * customerTime 10, while the main steps run 1 to 8.
 */
using UnityEngine;

using UnityEngine.UI;
 

namespace GalleNo.PizzaManager

{
	public class PMTutorialInfo : MonoBehaviour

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
		
		void Start()
		{
			// This runs once in Start, so the labels keep the language that was active when the
			// component started.
			welcomeText.text = PMLanguagePack.GetTranslatedString("TID_TUTORIAL_1");
			takeCake.text = PMLanguagePack.GetTranslatedString("TID_TUTORIAL_2");
			createPizza.text = PMLanguagePack.GetTranslatedString("TID_TUTORIAL_3");
			bakePizza.text = PMLanguagePack.GetTranslatedString("TID_TUTORIAL_4");
			waitOven.text = PMLanguagePack.GetTranslatedString("TID_TUTORIAL_11");
			givePizza.text = PMLanguagePack.GetTranslatedString("TID_TUTORIAL_5");
			takeMoney.text = PMLanguagePack.GetTranslatedString("TID_TUTORIAL_6");
			giveJuice.text = PMLanguagePack.GetTranslatedString("TID_TUTORIAL_7");
			tutorialCompleted.text = PMLanguagePack.GetTranslatedString("TID_TUTORIAL_8");
			burnPizza.text = PMLanguagePack.GetTranslatedString("TID_TUTORIAL_9");
			customerTime.text = PMLanguagePack.GetTranslatedString("TID_TUTORIAL_10");
		}
		
		void Update()
		{
		}
	}
}
