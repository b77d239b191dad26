/*
 * Level results screen. Start reads the run's money and tip, decides the stars, raises the level's
 * best records, unlocks the next level along with any newly unlocked ingredients, and saves the
 * career. Update then plays a timed sequence. Stars appear one per second, the money is credited
 * after a delay and the new-ingredient panel shows after two seconds. After a further 1.5 s, music
 * and buttons appear with at most one tutorial popup, or, on the last level, the congratulations
 * scene loads. AddMoney is guarded by isMoneyAdd, so the money is credited once, whichever path
 * reaches it first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.PizzaManager
{
	public class PMScoreScreen : UIScreen
    {
		public GameObject[]	stars;
		public GameObject[]	starsEmpty;
		public Text			titleText;
		public Text			moneyText;
		public Text			tipText;
        public GameObject   newIngredient;
        public RectTransform ingredientPanel;
        public Image        ingredientIcon;
        public Text         ingredientName;
        public Text         ingredientInfoText;
        public Text         newIngredientText;
        public GameObject   playButton;
		public GameObject	homeButton;
		public GameObject	restartButton;
        public AudioSource  applause;
        public AudioSource  loseAudio;
		/// <summary>
		/// Indexed by equipment id, which is what PMUserCareer.newUnlockList holds.
		/// </summary>
		public Sprite[]		ingredientsSprites = new Sprite[PMEquipmentParam.eMax];

		private int 		currentLevel;
		private float		gameplayMoney;
		private float		gameplayTip;

		/// <summary>
		/// Stars still waiting for Update to reveal them.
		/// </summary>
		private bool[]		showStar = new bool[3];
		private const float	starShowDelay = 1.0f;
		private float		newIngredientDelay = 2.0f;

		private float			starsDelay;
		private float			addMoneyDelay;
		private bool			isMoneyAdd;
		private float			playMusicDelay;

		private bool			newIngredientAvailable;
		private float           ingredientTime;
		private int				ingredientID;
		/// <summary>
		/// Sprites for the new unlocks, in newUnlockList order.
		/// </summary>
		private Sprite[]		ingredientsSprite;
        private bool			popupVisible;

        void Awake()
        {
            // Uses indexes 0 to 2, so stars needs at least three entries.
            for (int i = 0; i < 3; i++)
            {
                showStar[i] = false;
                stars[i].SetActive(false);
            }

            newIngredient.SetActive(false);
            playButton.SetActive(false);
            homeButton.SetActive(false);
            restartButton.SetActive(false);
        }

        public override void Start()
		{
			base.Start();

            SceneManager.LoadScene(PMScenesList.MenuBar, LoadSceneMode.Additive);

            UIScreen.ParentScene = PMScenesList.MainMenu;
            UIScreen.CurrentScreen = this;
			addMoneyDelay = 2;

			PMSoundManager.StopMusic();

			currentLevel = PMUserCareer.GetCurrentLevelID();
			
			gameplayMoney = PMGameplayManager.GetMoney(); 
			gameplayTip = PMGameplayManager.GetTip();
			
			newIngredientText.text = PMLanguagePack.GetTranslatedString("TID_NEW");
			ingredientInfoText.text = PMLanguagePack.GetTranslatedString("TID_NEW_UNLOCK");

            // Shown money excludes the tip, and when that is zero or less both shown values are
            // zero. For example, money 120 with tip 30 shows 90 and 30; money 20 with tip 30 shows
            // 0 and 0. Stars still use the full gameplayMoney.
            int finalMoney = (int)(gameplayMoney - gameplayTip);
			int finalTip = (int)gameplayTip;

			if (finalMoney <= 0)
			{
				finalMoney = 0;
				finalTip = 0;
			}

            moneyText.text = "" + (finalMoney);
            tipText.text = "" + (finalTip);
            
			PMLevelInfo lInfo = PMUserCareer.levelInfo[currentLevel];

			int btar = 0;
			// Each threshold is tested on its own, and btar counts those met. For example,
			// thresholds 100, 200 and 300 with money 250 flag stars 0 and 1, giving btar 2.
			for (int i = 0; i < 3; i++)
			{
				if (gameplayMoney >= lInfo.starsScore[i])
				{
					showStar[i] = true;
					btar++;
				}
			}

			if(btar > 0)
			{
				applause.Play();
			}
			else
			{
				loseAudio.Play();
			}

			// These only raise the stored best money, tip and stars.
			if ((int)gameplayMoney > lInfo.userMoney)
			{
				lInfo.userMoney = (int)gameplayMoney;
			}
			
			if ((int)gameplayTip > lInfo.userTip)
			{
				lInfo.userTip = (int)gameplayTip;
			}
			
			if (btar > lInfo.userStars)
			{
				lInfo.userStars = btar;
			}
			
			// Reaching the first threshold completes the level. The next level is unlocked, and
			// new unlocks gathered, only if that level exists and is not yet available.
			if ((int)gameplayMoney >= lInfo.starsScore[0])
			{
				titleText.text = PMLanguagePack.GetTranslatedString ("TID_LEVEL_COMPLETED").Replace ("%d", "" + (currentLevel + 1));
				if (currentLevel < PMUserCareer.maxLevel - 1)
				{
					if (PMUserCareer.levelInfo[currentLevel+1].available == false)
					{
						PMUserCareer.levelInfo[currentLevel+1].available = true;
						
						PMUserCareer.CheckUnlockEquipment ();
						PMUserCareer.FindNewUnlockForLevel(currentLevel+1);
						
						
						if (PMUserCareer.newUnlockList.Count > 0)
						{
							int oi = 0;
							int ol = PMUserCareer.newUnlockList.Count;
							ingredientsSprite = new Sprite[ol];
							for (int oli = 0; oli < ol; oli++)
							{
								oi = PMUserCareer.newUnlockList[oli];
								ingredientsSprite[oli] = ingredientsSprites[oi];
							}
							newIngredientAvailable = true;
						}
					}
				}
			}
			else
			{
				titleText.text = PMLanguagePack.GetTranslatedString ("TID_LEVELFAIL");
			}
			
			PMUserCareer.Save();
		}
		
		private void Update()
		{
			if (showStar[0] || showStar[1] || showStar[2])
			{
				// Every starShowDelay seconds the lowest still-flagged star is shown; the rest of
				// the sequence waits until none are left.
				starsDelay += Time.deltaTime;
				if (starsDelay >= starShowDelay)
				{
					starsDelay = 0;
					for (int i = 0; i < 3; i++)
					{
						if (showStar[i])
						{
							stars[i].SetActive(true);
							showStar[i] = false;
							break;
						}
					}
				}
			}
			else
			{
				if (addMoneyDelay > 0)
				{
					addMoneyDelay -= Time.deltaTime;
					if (addMoneyDelay <= 0)
					{
						AddMoney();
					}
				}
				
				// While the ingredient delay is counting down, the else branch is skipped, so
				// music and buttons wait for the panel.
				if (newIngredientAvailable && newIngredientDelay > 0)
				{
					newIngredientDelay -= Time.deltaTime;
					if (newIngredientDelay <= 0)
					{
						newIngredient.SetActive(true);
					}
				}
				else
				{
					playMusicDelay += Time.deltaTime;
					if (playMusicDelay > 1.5f)
					{
						PMSoundManager.PlayMusic("music_01");
						
						// Play appears only when a next level exists and is unlocked.
						if (playButton != null && playButton.activeSelf == false)
						{
							if (currentLevel < PMUserCareer.maxLevel - 1)
							{
								if (PMUserCareer.levelInfo[currentLevel+1].available)
								{
									playButton.SetActive(true);
								}
							}
						}
						
						if (homeButton != null && homeButton.activeSelf == false)
						{
							homeButton.SetActive(true);
						}
						
						if (restartButton != null && restartButton.activeSelf == false)
						{
							restartButton.SetActive(true);
						}
						
						if (currentLevel < (PMUserCareer.maxLevel - 1))
						{
							if (!popupVisible)
							{
								// Money is credited before the HasMoney checks so they include
								// this level's earnings. The first tutorial whose flag is set,
								// whose item is still at level 0 and whose first upgrade is
								// affordable opens the info popup. Its flag is then cleared so it
								// shows once. popupVisible is set even when no popup opens, so the
								// check runs once per visit.
								AddMoney();
								if (PMUserCareer.tutorialOvenBuy &&
									PMUserCareer.equipment[PMEquipmentParam.eOvenNum].GetCurrentLevel() == 0 &&
									UserCareer.Instance.HasMoney(PMUserCareer.equipment[PMEquipmentParam.eOvenNum].GetUpgradePrice(1)))
								{
									PMInfoScreen.InitOven();
									SceneManager.LoadScene(PMScenesList.InfoPopup, LoadSceneMode.Additive);
									PMUserCareer.tutorialOvenBuy = false;
								}
								else if (PMUserCareer.tutorialPlateBuy &&
									PMUserCareer.equipment[PMEquipmentParam.ePlate1].GetCurrentLevel() == 0 &&
									UserCareer.Instance.HasMoney(PMUserCareer.equipment[PMEquipmentParam.ePlate1].GetUpgradePrice(1)))
								{
									PMInfoScreen.InitPlate();
									SceneManager.LoadScene(PMScenesList.InfoPopup, LoadSceneMode.Additive);
									PMUserCareer.tutorialPlateBuy = false;
								}
								else if (PMUserCareer.tutorialIngredientBuy &&
									PMUserCareer.equipment[PMEquipmentParam.eKetchup].GetCurrentLevel() == 0 &&
									UserCareer.Instance.HasMoney(PMUserCareer.equipment[PMEquipmentParam.eKetchup].GetUpgradePrice(1)))
								{
									PMInfoScreen.InitIngredient();
									SceneManager.LoadScene(PMScenesList.InfoPopup, LoadSceneMode.Additive);
									PMUserCareer.tutorialIngredientBuy = false;
								}
								else if (PMUserCareer.tutorialDecorationBuy &&
									PMUserCareer.decorationUpgrade[PMDecorationParam.eChair].GetCurrentLevel() == 0 &&
									UserCareer.Instance.HasMoney(PMUserCareer.decorationUpgrade[PMDecorationParam.eChair].GetUpgradePrice(1)))
								{
									PMInfoScreen.InitDecoration();
									SceneManager.LoadScene(PMScenesList.InfoPopup, LoadSceneMode.Additive);
									PMUserCareer.tutorialDecorationBuy = false;
								}
								popupVisible = true;
							}
						}
						else
						{
							// On the last level the congratulations scene opens once, and the menu
							// bar money is set to the credited total before leaving.
							if (PMUserCareer.congratulationScreen)
							{
								PMUserCareer.congratulationScreen = false;
								AddMoney();
								PMMenuBar.SetMoney(UserCareer.Instance.Money);
								
								PMSoundManager.PlaySound("menu1");
								SceneManager.LoadScene(PMScenesList.Congratulations, LoadSceneMode.Single);
							}
						}
					}
				}
			}
			
			UpdateIngredients();
		}
		
		/// <summary>
		/// Cycles the panel through the unlocks. At ingredientTime 0 it moves the panel to y -100
		/// and picks the next entry, then slides it toward 0 for three seconds. With more than one
		/// unlock it then slides toward 100 and restarts once there. ingredientID is advanced
		/// before use, so with three unlocks the order is 1, 2, 0, 1, and a single unlock stays in
		/// place.
		/// </summary>
		private void UpdateIngredients()
		{
			if (newIngredientAvailable && newIngredientDelay <= 0)
			{
				if (ingredientTime == 0)
				{
					ingredientPanel.anchoredPosition = new Vector2 (0, -100);
					ingredientID++;
					if (ingredientID >= PMUserCareer.newUnlockList.Count)
					{
						ingredientID = 0;
					}
					ingredientIcon.sprite = ingredientsSprite[ingredientID];
					ingredientName.text = PMLanguagePack.GetTranslatedString (PMEquipmentParam.name[PMUserCareer.newUnlockList[ingredientID]]);
				}
				ingredientTime += Time.deltaTime;
				
				if (ingredientTime < 3)
				{
					Vector2 pos = ingredientPanel.anchoredPosition;
					pos.y = PMApplicationData.Lerp (pos.y, 0, Time.deltaTime * 200);
					ingredientPanel.anchoredPosition = pos;
				}
				else
				{
					if (PMUserCareer.newUnlockList.Count > 1)
					{
						Vector2 pos = ingredientPanel.anchoredPosition;
						pos.y = PMApplicationData.Lerp (pos.y, 100, Time.deltaTime * 200);
						ingredientPanel.anchoredPosition = pos;
						
						if (Mathf.Approximately(pos.y, 100))
						{
							ingredientTime = 0;
						}
					}
				}
			}
		}
		
		private void AddMoney()
		{
			if (!isMoneyAdd)
			{
				UserCareer.Instance.AddMoney (gameplayMoney);
				UserCareer.Instance.Save ();
				isMoneyAdd = true;
			}
		}
		
		/// <summary>
		/// Advances the career's currentLevel only when it equals currentLevel + 1 and that level
		/// exists and is available.
		/// </summary>
		private void NextLevel()
		{
			if (currentLevel + 1 < PMUserCareer.maxLevel)
			{
				if (currentLevel + 1 == PMUserCareer.currentLevel)
				{
					if (PMUserCareer.levelInfo[currentLevel+1].available)
					{
						PMUserCareer.currentLevel++;
					}
				}
			}
		}
		
		public void Play ()
		{
			// Each button credits the money first, so leaving before the delayed credit does not
			// skip it. Restart reloads level info without NextLevel, so the same level is
			// replayed.
			AddMoney();

			PMSoundManager.PlaySound("menu1");

			NextLevel();

			SceneManager.LoadScene(PMScenesList.LevelInfo, LoadSceneMode.Single);
		}
		
		public void Restart ()
		{
			AddMoney();

			PMSoundManager.PlaySound("menu1");

			SceneManager.LoadScene(PMScenesList.LevelInfo, LoadSceneMode.Single);
		}
		
		public void Home()
        {
			AddMoney();

			PMSoundManager.PlaySound("menu1");
			SceneManager.LoadScene(PMScenesList.MainMenu, LoadSceneMode.Single);
		}
	}
}
