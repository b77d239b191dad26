/*
 * Runs the settings menu: localized labels, music and sound toggles stored on BMUserCareer, a
 * hand-off to the credits screen, and a game reset confirmed through BMYesNoScreen. CheckSound is
 * the one place that pushes both flags into BMSoundManager and swaps the icons, so the toggles and
 * the reset all end there.
 */
using GalleNo.Dispatcher;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
	public class BMSettingsScreen : UIScreen
	{
		public UIScreen creditsScreen;

		public GameObject mainMenuScreen;

		public Text titleText;

		public Text creditsText;

		public Text resetText;

		public Image soundImage;

		public Image musicImage;

		/// <summary>
		/// Index 0 is shown while the setting is on and index 1 while it is off; soundIcons uses
		/// the same order.
		/// </summary>
		public Sprite[] musicIcons = new Sprite[2];

		public Sprite[] soundIcons = new Sprite[2];

		public override void Start()
		{
			base.Start();
			titleText.text = BMLanguagePack.GetTranslatedString("TID_SETTINGS", "default");
			creditsText.text = BMLanguagePack.GetTranslatedString("TID_CREDITS", "default");
			resetText.text = BMLanguagePack.GetTranslatedString("TID_RESETGAME", "default");
			CheckSound();
		}

		private void Update()
		{
			// Reset disables this screen while the dialog is open, and the dialog's onBack
			// re-enables it, so the shared answer is read on the first enabled frame back.
			if (IsEnable())
			{
				if (BMYesNoScreen.GetState() == BMYesNoScreen.stateYes)
				{
					BMUserCareer.Reset();
					BMUserCareer.ResetNewUnlockList();
					CheckSound();
					// Switching the menu object off and on makes Unity run its components'
					// OnDisable and OnEnable again, so whatever they read on enable picks up the
					// reset career.
					mainMenuScreen.SetActive(value: false);
					mainMenuScreen.SetActive(value: true);
				}
				// Clearing on every enabled frame keeps a yes answer from wiping the career a
				// second time.
				BMYesNoScreen.Reset();
			}
		}

		public void PrivacyPolicy()
		{
			Application.OpenURL("http://203.0.113.10/privacy_policy_breakfastbar.html");
		}

		private void CheckSound()
		{
			BMSoundManager.ActiveMusic(BMUserCareer.music);
			BMSoundManager.ActiveSound(BMUserCareer.sound);
			if (BMUserCareer.music)
			{
				musicImage.sprite = musicIcons[0];
				BMSoundManager.PlayMusic("music_01");
			}
			else
			{
				musicImage.sprite = musicIcons[1];
				BMSoundManager.StopMusic();
			}
			if (BMUserCareer.sound)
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
			// Registering as the current screen lets the dialog's Start adopt this screen as its
			// parent and return here on close.
			UIScreen.CurrentScreen = this;
			BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_RESETGAME", "default"));
			SceneManager.LoadScene(BMScenesList.YesNo, LoadSceneMode.Additive);
			DisableScreen();
		}

		public void Credits()
		{
			BMSoundManager.PlaySound("menu1");
			BMSoundManager.PlaySound("screen_open");
			if (creditsScreen != null)
			{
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
			if (parentScreen != null)
			{
				parentScreen.EnableScreen();
				DisableScreen();
				HideScreen();
				UIScreen.CurrentScreen = parentScreen;
				UIScreen.ParentScene = DispInit.IsAmalgamation ? DispLevels.SelectBar : string.Empty;
			}
		}
	}
}
