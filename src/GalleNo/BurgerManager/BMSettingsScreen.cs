/*
 * Drives the burger game's settings screen. Start fills the translated labels and applies the
 * stored audio state. The music and sound buttons flip flags in BMUserCareer, and CheckSound
 * pushes those flags to BMSoundManager and swaps each icon between its on sprite (index 0) and off
 * sprite (index 1). Reset asks for confirmation through the additive YesNo scene, and Update reads
 * the answer later from BMYesNoScreen's static state. Credits and onBack hand control to the
 * credits screen or the parent screen.
 */
using UnityEngine;
using UnityEngine.UI;
using GalleNo;
using GalleNo.Dispatcher;

namespace GalleNo.BurgerManager
{
    public class BMSettingsScreen : UIScreen
    {
        public UIScreen creditsScreen;

        public Text titleText;
        public Text creditsText;
        public Text resetText;

        public Image soundImage;
        public Image musicImage;

        public Sprite[] musicIcons = new Sprite[2];
        public Sprite[] soundIcons = new Sprite[2];

        public override void Start()
        {
            base.Start();

            titleText.text = BMLanguagePack.GetTranslatedString("TID_SETTINGS");
            creditsText.text = BMLanguagePack.GetTranslatedString("TID_CREDITS");
            resetText.text = BMLanguagePack.GetTranslatedString("TID_RESETGAME");

            CheckSound();
        }

        void Update()
        {
            // The screen is disabled while the dialog is open, so the answer is only read once
            // BMYesNoScreen.onBack re-enables this screen as its parent.
            if(IsEnable())
            {
                if(BMYesNoScreen.GetState() == BMYesNoScreen.stateYes)
                {
                    BMUserCareer.Reset();
                    BMUserCareer.ResetNewUnlockList();
                    // Applies the music and sound flags again, using the values the career holds
                    // after the reset.
                    CheckSound();
                }
                // Cleared on every enabled frame, so a Yes answer is acted on once and a No answer
                // or an empty state is simply dropped.
                BMYesNoScreen.Reset();
            }
        }

        private void CheckSound()
        {
            BMSoundManager.ActiveMusic(BMUserCareer.music);
            BMSoundManager.ActiveSound(BMUserCareer.sound);

            if(BMUserCareer.music)
            {
                musicImage.sprite = musicIcons[0];
                BMSoundManager.PlayMusic("music_01");
            }
            else
            {
                musicImage.sprite = musicIcons[1];
                BMSoundManager.StopMusic();
            }

            if(BMUserCareer.sound)
                soundImage.sprite = soundIcons[0];
            else soundImage.sprite = soundIcons[1];
        }

        public void Music()
        {
            BMSoundManager.PlaySound("menu1");

            // Only the flag flips here; CheckSound then starts or stops the music and updates both
            // icons.
            BMUserCareer.music = !BMUserCareer.music;

            CheckSound();
        }

        public void Sound()
        {
            BMSoundManager.PlaySound("menu1");

            BMUserCareer.sound = !BMUserCareer.sound;

            CheckSound();
        }

        public void Reset()
        {
            BMSoundManager.PlaySound("menu1");

            // This has to happen before the scene load, because BMYesNoScreen.Start takes
            // CurrentScreen as its parent and re-enables it when the dialog closes.
            CurrentScreen = this;
            BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_RESETGAME"));
            UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.YesNo, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            DisableScreen();
        }

        public void Credits()
        {
            BMSoundManager.PlaySound("menu1");

            BMSoundManager.PlaySound("screen_open");
            if(creditsScreen != null)
            {
                // Credits inherits this screen's parent, so backing out of credits skips settings
                // and goes to the parent.
                creditsScreen.ParentScreen = parentScreen;
                DisableScreen();
                HideScreen();

                creditsScreen.ShowScreen();
                creditsScreen.EnableScreen();
            }
        }

        public override void onBack()
        {
            base.onBack();

            if(parentScreen != null)
            {
                parentScreen.EnableScreen();
                DisableScreen();
                HideScreen();
                CurrentScreen = parentScreen;
                ParentScene = DispLevels.SelectBar;
            }
        }
    }
}
