/*
 * Shows the localized credits text and, on back, swaps visibility and input back to the parent
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.PizzaManager
{
	public class PMCreditsScreen : UIScreen
	{
		public Text title;
		public Text text;

		public override void Start ()
		{
			base.Start();
			
			title.text = PMLanguagePack.GetTranslatedString("TID_CREDITS");
			// The game title, version and credits body are joined, with a blank line after the
			// title.
			text.text = PMLanguagePack.GetTranslatedString("GAME_TITLE") + "\n\n" + PMLanguagePack.GetTranslatedString("GAME_VERSION") + "\n" + PMLanguagePack.GetTranslatedString("TID_CREDITS_TEXT");

		}

		void Update ()
		{
			
		}

		public override void onBack()
		{
			base.onBack();

			if (parentScreen != null)
			{
				parentScreen.EnableScreen();
				parentScreen.ShowScreen();
				DisableScreen();
				HideScreen();
			}
		}		
	}
}
