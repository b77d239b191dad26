/*
 * Pause overlay during gameplay that shows the level number, filled and empty stars from the saved
 * best result, and the money goal for the next unearned star. Resume and Back clear the gameplay
 * pause and restore the parent screen. Restart and Home open a Yes/No dialog, and Update acts on
 * its answer by loading the loading scene or returning to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.BurgerManager
{
	public class BMPauseScreen : UIScreen
	{
		public Text titleText;
		public Text goalMoneyText;
		private int currentLevel;

		public GameObject[] stars = new GameObject[3];
		public GameObject[] starsEmpty = new GameObject[3];
		public GameObject[] goalPointer = new GameObject[3];

		// Use this for initialization
		public override void Start ()
		{
			base.Start ();
			CurrentScreen = this;
	
			currentLevel = BMUserCareer.GetCurrentLevelID ();
			var info = BMUserCareer.levelInfo [currentLevel];
	
			titleText.text = BMLanguagePack.GetTranslatedString ("TID_LEVEL") + " " + (currentLevel + 1);
			// The goal defaults to the third star, and the loop replaces it with the first
			// unearned one. Example: userStars 1 fills star 0, points at star 1 and shows
			// starsScore[1]; with 3 stars no pointer appears and the default stays.
			goalMoneyText.text = "" + info.starsScore [2];

			for (int i = 0; i < 3; ++i) {
				goalPointer [i].SetActive (false);

				if (info.userStars <= i) {
					stars [i].SetActive (false);
					starsEmpty [i].SetActive (true);

					if (info.userStars == i) {
						goalPointer [i].SetActive (true);
						goalMoneyText.text = "" + info.starsScore [i];
					}
				} else {
					stars [i].SetActive (true);
					starsEmpty [i].SetActive (false);
				}
			}
		}
	
		// Update is called once per frame
		void Update ()
		{
			if (IsEnable ()) {
				BMSoundManager.StopSound ("countdown");

				if (BMYesNoScreen.GetState () == BMYesNoScreen.stateYes) {
					// The type set by Restart or Home picks the action taken on Yes.
					if (BMYesNoScreen.GetScreenType ().Equals ("restart")) {
						Resume ();
						SceneManager.LoadScene (BMScenesList.Loading);
					} else if (BMYesNoScreen.GetScreenType ().Equals ("home")) {
						Resume ();
						BMSoundManager.StopMusic ();
						BMSoundManager.PlayMusic ("music_01");
						SceneManager.LoadScene (BMScenesList.MainMenu);
					}
				}
		
				// Reset runs on every enabled frame, so any answer, No included, is consumed once,
				// and No leaves the pause screen up.
				BMYesNoScreen.Reset ();
			}
		}
	
		private void DoBack ()
		{
			BMSoundManager.PlaySound ("menu1");
			BMGameplayManager.pause = false;
			parentScreen.ShowScreen ();
			parentScreen.EnableScreen ();
			CurrentScreen = parentScreen;
		}

		public override void onBack ()
		{
			base.onBack ();
			Resume ();
		}
		/// <summary>
		/// The parent screen is restored before this screen is disabled and hidden.
		/// </summary>
		public void Resume ()
		{
			DoBack ();
			DisableScreen ();
			HideScreen ();
		}
		public void Restart ()
		{
			DisableScreen ();
			CurrentScreen = this;
			BMYesNoScreen.SetType ("restart");
			BMYesNoScreen.SetText (BMLanguagePack.GetTranslatedString ("TID_SURE_RETRY"));
			SceneManager.LoadScene (BMScenesList.YesNo, LoadSceneMode.Additive);
		}

		public void Home ()
		{
			DisableScreen ();
			CurrentScreen = this;
			BMYesNoScreen.SetType ("home");
			BMYesNoScreen.SetText (BMLanguagePack.GetTranslatedString ("TID_SURE_QUIT"));
			SceneManager.LoadScene (BMScenesList.YesNo, LoadSceneMode.Additive);
		}
	}
}
