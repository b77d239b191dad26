/*
 * Settings screen that shows translated labels, toggles the music and sound flags held in
 * BMUserCareer, opens a credits screen and resets the saved career. A reset goes through the
 * additively loaded yes/no scene. Reset stores the question, marks this screen current, loads that
 * scene and disables itself. Once the yes/no screen re-enables it, Update reads the static answer;
 * on yes it clears the career and unlock list, recomputes dish locks, saves and re-applies the
 * sound state.
 */
using UnityEngine;
using UnityEngine.UI;
using GalleNo.Dispatcher;
using UnityEngine.SceneManagement;

namespace GalleNo.SushiManager
{
	public class BMSettingsScreen : UIScreen
	{
		public UIScreen creditsScreen = null;
		public Text titleText, creditsText, resetText;
		public Image soundImage, musicImage;
		public Sprite[] musicIcons = new Sprite[2];
		public Sprite[] soundIcons = new Sprite[2];
		//--------------------------------------------------------- AWAKE/START ------
		public override void Start()
		{
			base.Start();
			titleText.text = BMLanguagePack.GetTranslatedString("TID_SETTINGS");
			creditsText.text = BMLanguagePack.GetTranslatedString("TID_CREDITS");
			resetText.text = BMLanguagePack.GetTranslatedString("TID_RESETGAME");
			CheckSound();
			
		}
		//-------------------------------------------------------- UPDATE/EVENTS ------
		void Update()
		{
			// The static answer is only read while this screen is enabled, which happens after the
			// yes/no screen hands control back.
			if (IsEnable())
			{
				if (BMYesNoScreen.GetState() == BMYesNoScreen.stateYes)
				{
					
					BMUserCareer.Reset();
					BMUserCareer.ResetNewUnlockList();
					BMUserCareer.UpdateDishesLock();
					BMUserCareer.Save();
                    CheckSound();
					
				}
				// Cleared on every enabled frame, so a yes triggers the reset once and any answer
				// left from earlier is discarded.
				BMYesNoScreen.Reset();
			}
		}
		//------------------------------------------------------ CHECK SOUNDS IMAGE ----
		void CheckSound()
		{
			// The saved flags go to the sound manager first; index 0 of each icon array is the on
			// icon and index 1 is the off icon, and turning music on restarts "music_01".
			BMSoundManager.ActiveMusic(BMUserCareer.music);
			BMSoundManager.ActiveSound(BMUserCareer.sound);
			if (BMUserCareer.music){ musicImage.sprite = musicIcons[0];BMSoundManager.PlayMusic("music_01"); }else{ musicImage.sprite = musicIcons[1];BMSoundManager.StopMusic();}
			if (BMUserCareer.sound){ soundImage.sprite = soundIcons[0];} else soundImage.sprite = soundIcons[1];
		}
		//--------------------------------------------------------------- BUTTONS ----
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
            // Must happen before the yes/no scene loads, because its Start takes CurrentScreen as
            // the parent it re-enables when answered.
            CurrentScreen = this;
            BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_RESETGAME"));
            SceneManager.LoadScene(BMScenesList.YesNo, LoadSceneMode.Additive);
            DisableScreen();
        }
		public void Credits()
		{
			BMSoundManager.PlaySound("menu1");
            BMSoundManager.PlaySound("screen_open");
            // The credits screen gets this screen's parent, not this screen, as its own parent;
            // with no credits screen assigned the button only plays sounds.
            if (creditsScreen != null)
			{
				creditsScreen.ParentScreen = parentScreen;
				DisableScreen(); 
				HideScreen();
				creditsScreen.ShowScreen();
				creditsScreen.EnableScreen();
			}
		}
		//------------------------------------------------------------ ON BACK -------
		public override void onBack()
		{
			base.onBack();
			if (parentScreen != null)
			{
				parentScreen.EnableScreen(); 
				DisableScreen(); 
				HideScreen();
				CurrentScreen = parentScreen;
				if (DispInit.IsAmalgamation) UIScreen.ParentScene = DispLevels.SelectBar;
			}
		}
	}
}
