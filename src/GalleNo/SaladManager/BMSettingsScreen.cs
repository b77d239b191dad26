/*
 * Drives the settings panel opened from a parent screen. Toggling music or sound flips a flag in
 * UserCareer and applies it through CheckSound, which also swaps the icons and starts or stops
 * music. Reset opens the shared yes/no scene; on yes, Update wipes PlayerPrefs and reloads and
 * saves a fresh career. Credits and onBack hand control to another screen and hide this one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GalleNo;

namespace GalleNo.SaladManager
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

        private void Update()
        {
            if (IsEnable())
            {

                // A yes answer wipes all PlayerPrefs, resets the career, loads and saves it, and
                // recomputes upgrade state. CheckSound then reapplies the reset career's audio
                // flags.
                if (BMYesNoScreen.GetState() == BMYesNoScreen.stateYes)
                {
                    PlayerPrefs.DeleteAll();
                    UserCareer.Instance.Reset(true);
					UserCareer.Instance.Load();
                    UserCareer.Instance.Save();
					UserCareer.Instance.UpdateEquipmentUpgrade();
					UserCareer.Instance.UpdateInteriorUpgrade();
                    CheckSound();
                }

                // The dialog state is cleared on every enabled frame, so a no answer is simply
                // discarded.
                BMYesNoScreen.Reset();
            }
        }

        private void CheckSound()
        {
            // For both icons, index 0 is the enabled look and index 1 the disabled look.
            BMSoundManager.ActiveMusic(UserCareer.Instance.IsMusicEnabled);
            BMSoundManager.ActiveSound(UserCareer.Instance.IsSoundEnabled);

            if (UserCareer.Instance.IsMusicEnabled)
            {
                musicImage.sprite = musicIcons[0];
                BMSoundManager.PlayMusic("music_01");
            }
            else
            {
                musicImage.sprite = musicIcons[1];
                BMSoundManager.StopMusic();
            }

            if (UserCareer.Instance.IsSoundEnabled)
            {
                soundImage.sprite = soundIcons[0];
            }
            else
            {
                soundImage.sprite = soundIcons[1];
            }
        }

        public void Music()
        {
			BMSoundManager.PlaySound("menu1");
			// Flips the flag and applies it at once through CheckSound.
			UserCareer.Instance.IsMusicEnabled = !UserCareer.Instance.IsMusicEnabled;
            CheckSound();
        }

        public void Sound()
        {
			BMSoundManager.PlaySound("menu1");
			UserCareer.Instance.IsSoundEnabled = !UserCareer.Instance.IsSoundEnabled;
            CheckSound();
        }

        public void Reset()
        {
			BMSoundManager.PlaySound("menu1");

            CurrentScreen = this;

			BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_RESETGAME"));
            SceneManager.LoadScene(BMScenesList.YesNo, LoadSceneMode.Additive);

            // Update handles the dialog answer only while this screen is enabled.
            DisableScreen();
        }

        public void Credits()
        {
            BMSoundManager.PlaySound("menu1");
            BMSoundManager.PlaySound("screen_open");

            if (creditsScreen != null)
            {
                // Credits gets this screen's parent, not this screen, as its ParentScreen.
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

            // Without a parent screen, back does nothing beyond base.onBack.
            if (parentScreen != null)
            {
                parentScreen.EnableScreen();

                DisableScreen();
                HideScreen();

                CurrentScreen = parentScreen;
                // With ParentScene cleared and a parent screen that has no parent of its own,
                // BMMenuBar returns to its home sprite.
                ParentScene = string.Empty;
            }
        }
    }

}
