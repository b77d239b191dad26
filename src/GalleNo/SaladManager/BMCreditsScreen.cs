/*
 * Shows translated credits: the title, game name, version and credits text. Going back re-enables
 * and shows the parent screen, then disables and hides this one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SaladManager
{
	public class BMCreditsScreen : UIScreen
	{
		public Text title;
		public Text text;

		public override void Start()
		{
			base.Start();

			title.text = BMLanguagePack.GetTranslatedString("TID_CREDITS");
			text.text = BMLanguagePack.GetTranslatedString("GAME_TITLE") + "\n\n" + BMLanguagePack.GetTranslatedString("GAME_VERSION") + "\n" + BMLanguagePack.GetTranslatedString("TID_CREDITS_TEXT");
		}

		// Update is called once per frame
		private void Update()
		{
		}

		/// <summary>
		/// Raises the back event.
		/// </summary>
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
