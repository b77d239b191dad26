/*
 * Shows the briefing for the chosen level before play: the level number, its time limit, which of
 * the three stars are already earned and the money target for the next one, plus a "new" badge
 * while unlocks are pending. Start reads the current level from BMUserCareer once. The buttons
 * then replace the scene: Play goes through the loading scene, Home returns to the main menu, and
 * KitchenUpgrades opens food upgrades with this scene recorded as the one to come back to.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GalleNo.SushiManager;

namespace GalleNo.SushiManager
{
	public class BMLevelInfoScreen : UIScreen 
	{
		public Text titleText;

		public Text goalMoneyText;

		public Text timeText;
		public Text timeValueText;

		public Text newIngredientText;

		public GameObject newIngredient;

		private int currentLevel = 0;
		public GameObject[] stars = new GameObject[3];
		public GameObject[] starsEmpty = new GameObject[3];

		public GameObject[] goalPointer = new GameObject[3];

		private void Awake()
		{
			// The menu bar is added on top of this scene rather than replacing it, and ParentScene
			// makes back navigation return to level select.
			SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);

			UIScreen.ParentScene = BMScenesList.LevelSelect;
		}

		public override void Start()
		{
			base.Start(); 

			UIScreen.CurrentScreen = this;

			newIngredientText.text = BMLanguagePack.GetTranslatedString("TID_NEW");

			currentLevel = BMUserCareer.GetCurrentLevelID();
			BMLevelInfo levelInfo = BMUserCareer.levelInfo[currentLevel];
			titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVEL")+" "+(currentLevel+1);

			timeText.text = BMLanguagePack.GetTranslatedString("TID_TIME");

			// The default target is the top star's score, which stays only when all three stars
			// are earned; the loop below replaces it with the first unearned star's score.
			goalMoneyText.text = ""+levelInfo.starsScore[2];
			// The time is in seconds, so 95 gives 1 and 35 and shows as 1:35.
			int minutes = (int)(levelInfo.time/60.0f);
			int seconds = (int)(levelInfo.time%60.0f);
			timeValueText.text = "" + string.Format("{0}:{1:00}", minutes, seconds);

			for(int i=0; i<3; i++)
			{
				goalPointer[i].SetActive(false);
				// With userStars 1, star 0 is filled, stars 1 and 2 are empty, and the pointer and
				// goal text go to star 1.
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

			if(BMUserCareer.newUnlockList.Count > 0)
			{

			}
			else
			{
				newIngredient.SetActive(false);
			}
		}

		void Update()
		{
		}

		public void Play()
		{
			BMSoundManager.PlaySound("menu1");
			SceneManager.LoadScene(BMScenesList.Loading, LoadSceneMode.Single);
		}

		public void Home()
		{
			BMSoundManager.PlaySound("menu1");
			SceneManager.LoadScene(BMScenesList.MainMenu, LoadSceneMode.Single);
		}

		public void KitchenUpgrades()
		{
			BMSoundManager.PlaySound("menu1");
			// Recording the active scene name lets the upgrade screen navigate back here.
			UIScreen.ParentScene = SceneManager.GetActiveScene().name;
			SceneManager.LoadScene(BMScenesList.FoodUpgrade, LoadSceneMode.Single);
		}

		public void InteriorUpgrades()
		{

		}
	}
}
