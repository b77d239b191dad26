/*
 * Pause overlay for gameplay: on start it shows the level number, earned stars and the next star
 * target, and Resume clears the BMGameplayManager pause flags and gives control back to the
 * covered screen. Restart and Home do not act at once: they set a type and text on the shared
 * yes/no dialog, load it additively and disable this screen. Update later reads the answer and
 * matches the type to reload through the loading scene or return to the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
	public class BMPauseScreen : UIScreen
	{
		public Text titleText;
		public Text goalMoneyText;

		private int currentLevel = 0;
		public GameObject[] stars = new GameObject[3];
		public GameObject[] starsEmpty = new GameObject[3];

		public GameObject[] goalPointer = new GameObject[3];

		public override void Start()
		{
			base.Start(); 

			UIScreen.CurrentScreen = this;

			currentLevel = BMUserCareer.GetCurrentLevelID();
			BMLevelInfo levelInfo = BMUserCareer.levelInfo[currentLevel];
			titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVEL")+" "+(currentLevel+1);

			// Same goal rule as the level briefing: the first unearned star's score replaces this,
			// which stays only when all three stars are held.
			goalMoneyText.text = ""+levelInfo.starsScore[2];
			for(int i=0; i<3; i++)
			{
				goalPointer[i].SetActive(false);
				if(levelInfo.userStars <= i)
				{
					stars[i].SetActive(false);
					starsEmpty[i].SetActive(true);
					if(levelInfo.userStars == i)
					{
						goalPointer[i].SetActive(true);
						goalMoneyText.text = ""+levelInfo.starsScore[i];
					}
				}
				else
				{
					stars[i].SetActive(true);
					starsEmpty[i].SetActive(false);
				}
			}
		}

		void Update()
		{
			if(this.IsEnable ())
			{
				// Runs on every enabled frame, keeping the countdown sound silent while paused.
				BMSoundManager.StopSound("countdown");
				//  Обработка экрана
				//  -- Сообщения от всплывающих окон
				if(BMYesNoScreen.GetState() == BMYesNoScreen.stateYes)
				{
					if(BMYesNoScreen.GetScreenType().Equals("restart"))
					{
						// Resume runs first so the pause flags are cleared before the scene
						// changes.
						Resume();
						SceneManager.LoadScene(BMScenesList.Loading,LoadSceneMode.Single);

					}
					else  if(BMYesNoScreen.GetScreenType().Equals("home"))
					{
						Resume();
						BMSoundManager.StopMusic();
						BMSoundManager.PlayMusic("music_01"); 
						SceneManager.LoadScene(BMScenesList.MainMenu,LoadSceneMode.Single);
					}
				}
				// Reset runs on every enabled frame, whatever the answer, so an answer is handled
				// once.
				BMYesNoScreen.Reset();
			}
		}

		private void DoBack()
		{
			BMSoundManager.PlaySound("menu1");
			BMGameplayManager.pause = false;
			BMGameplayManager.pauseAnims (false);
			// The covered screen is shown, enabled and made current again.
			this.parentScreen.ShowScreen();
			this.parentScreen.EnableScreen();
			UIScreen.CurrentScreen = this.parentScreen; 
		}

		public override void onBack()
		{
			base.onBack();
			Resume();
		}

		public void Resume()
		{
			DoBack();
			DisableScreen();
			HideScreen();
		}

		public void Restart()
		{
			DisableScreen();
			// This screen is made current before the dialog loads; Update handles the answer only
			// once the screen is enabled again.
			UIScreen.CurrentScreen = this;
			BMYesNoScreen.SetType ("restart");
			BMYesNoScreen.SetText (BMLanguagePack.GetTranslatedString ("TID_SURE_RETRY"));
			SceneManager.LoadScene (BMScenesList.YesNo, LoadSceneMode.Additive);
		}

		public void Home()
		{
			DisableScreen();
			UIScreen.CurrentScreen = this;
			BMYesNoScreen.SetType ("home");
			BMYesNoScreen.SetText (BMLanguagePack.GetTranslatedString ("TID_SURE_QUIT"));
			SceneManager.LoadScene (BMScenesList.YesNo, LoadSceneMode.Additive);
		}
	}
}
