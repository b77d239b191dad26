/*
 * Credits screen. Start sets the title and a body made of the game title, version and credits text
 * joined by line breaks. onBack enables and shows the parent screen, then disables and hides this
 * one, but only when a parent exists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BurgerManager
{
    public class BMCreditsScreen : UIScreen
    {
        // title
        public Text title;

        // credits text
        public Text text;

        public override void Start()
        {
            base.Start();

            // set text
            title.text = BMLanguagePack.GetTranslatedString("TID_CREDITS");
            // Two line breaks follow the title; one follows the version.
            text.text = BMLanguagePack.GetTranslatedString("GAME_TITLE") + "\n\n" + BMLanguagePack.GetTranslatedString("GAME_VERSION") +  "\n" + BMLanguagePack.GetTranslatedString("TID_CREDITS_TEXT");
        }

        void Update()
        {

        }

        public override void onBack()
        {
            base.onBack();

            if(parentScreen != null)
            {
                parentScreen.EnableScreen();
                parentScreen.ShowScreen();
                DisableScreen();
                HideScreen();
            }
        }
    }
}
