/*
 * Settings panel. Music and Sound flip flags in PMUserCareer, and CheckSound applies both flags to
 * the sound manager and the icons, playing or stopping the menu music. Reset opens the yes/no
 * dialog. On Yes, Update, while enabled, resets the career and the unlock list and reapplies sound
 * from the reset flags. Credits swaps to the credits screen and hands on this screen's parent.
 * onBack returns to the parent and sets ParentScene to the dispatcher's select bar.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.PizzaManager
{
	public class PMSettingsScreen : UIScreen
    {
		public UIScreen			creditsScreen;

		public Text				titleText;
		public Text             creditsText;
		public Text             resetText;
		
		public Image			soundImage;
		public Image			musicImage;
		
		public Sprite[]			musicIcons = new Sprite[2];
		public Sprite[]			soundIcons = new Sprite[2];
		
		public override void Start()
		{
			base.Start();
			
			titleText.text = PMLanguagePack.GetTranslatedString ("TID_SETTINGS");
			creditsText.text = PMLanguagePack.GetTranslatedString ("TID_CREDITS");
			resetText.text = PMLanguagePack.GetTranslatedString ("TID_RESETGAME");
			
			CheckSound();
		}
		
		void Update()
        {
			if (IsEnable())
			{
				// The answer is cleared every enabled frame, whatever it is.
				if (PMYesNoScreen.GetState().Equals(PMYesNoScreen.stateYes))
				{
					PMUserCareer.Reset();
                    PMUserCareer.ResetNewUnlockList();

					CheckSound();
				}
				
				PMYesNoScreen.Reset();
			}
		}
		
		private void CheckSound()
        {
			PMSoundManager.ActiveMusic(PMUserCareer.music);
			PMSoundManager.ActiveSound(PMUserCareer.sound);
			
			// Icon index 0 means on, 1 means off.
			if (PMUserCareer.music == true)
			{
				musicImage.sprite = musicIcons[0];
				PMSoundManager.PlayMusic("music_01");
			}
			else
			{
				musicImage.sprite = musicIcons[1];
				PMSoundManager.StopMusic();
			}

			if (PMUserCareer.sound == true)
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
			PMSoundManager.PlaySound("menu1");

			PMUserCareer.music = !PMUserCareer.music;
			CheckSound();
		}
		
		public void Sound()
        {
			PMSoundManager.PlaySound("menu1");

			PMUserCareer.sound = !PMUserCareer.sound;
			CheckSound();
		}

        public void Reset()
        {
			PMSoundManager.PlaySound("menu1");

			UIScreen.CurrentScreen = this;
			PMYesNoScreen.SetText(PMLanguagePack.GetTranslatedString("TID_SURE_RESETGAME"));
			SceneManager.LoadScene(PMScenesList.YesNo, LoadSceneMode.Additive);
			DisableScreen();
		}
		
		public void Credits ()
		{
			PMSoundManager.PlaySound("menu1");
			PMSoundManager.PlaySound("screen_open");
			if (creditsScreen != null)
			{
				// The credits screen gets this screen's parent as its parent, not this screen.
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

            // Without a parent screen, back does nothing beyond the base handling.
            if (parentScreen != null)
            {
                parentScreen.EnableScreen();
                DisableScreen();
                HideScreen();

                UIScreen.CurrentScreen = parentScreen;
                UIScreen.ParentScene = Dispatcher.DispLevels.SelectBar;
            }
		}
	}
}
