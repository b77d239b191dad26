/*
 * Shows the end-of-level result and applies it to the career. Start counts stars from the money
 * earned, plays applause or the lose sound, and updates the level's best. On a pass it unlocks the
 * next level and collects newly discovered ingredients. Update then runs a timed sequence: stars
 * appear one per second, money is credited two seconds later, new ingredients are cycled in a
 * sliding panel, and after 1.5 s the buttons appear and a tutorial popup or the congratulations
 * scene may open. AddMoney credits the earnings once, whichever path calls it first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using GalleNo;

namespace GalleNo.SaladManager
{
    public class BMScoreScreen : UIScreen
    {
        /// <summary>
        /// Seconds between successive stars appearing.
        /// </summary>
        const float starShowDelay = 1f;

        public GameObject[] stars;
        public GameObject[] starsEmpty;

        public Text titleText;
        public Text moneyText;
        public Text tipText;

		public GameObject newIngredient;
        public RectTransform ingredientPanel;
        public Image ingredientIcon;
        public Text ingredientName;
        public Text ingredientInfoText;
		public Text newIngredientText;

		public GameObject playButton;
        public GameObject homeButton;
        public GameObject restartButton;

        public AudioSource applause;
        public AudioSource loseAudio;

        private int currentLevel;
        private float gameplayMoney;
        private float gameplayTip;

		/// <summary>
		/// Seconds after the last star before the new-ingredient badge shows. It counts down only
		/// when newIngredientAvailable is set.
		/// </summary>
		private float newIngredientDelay = 2f;
		private bool newIngredientAvailable = false;
		/// <summary>
		/// Seconds the current ingredient has been on the panel; 0 means the next one must be
		/// loaded.
		/// </summary>
		private float ingredientTime = 0f;
		/// <summary>
		/// Incremented before use. With three items the first one shown is index 1; with a single
		/// item it wraps straight back to 0.
		/// </summary>
		private int ingredientID = 0;

		private struct IngredientDiscoveryItem
		{
			public string TranslatedString;
            public Sprite Sprite;
		}

		private IngredientDiscoveryItem[] ingredientsSprite;

		/// <summary>
		/// Stars still waiting to appear; Update clears one per delay, lowest index first.
		/// </summary>
		private bool[] showStar = new bool[3];
        private float starsDelay = 0f;

        private float addMoneyDelay = 0f;
        /// <summary>
        /// Set once the earnings are credited, so later AddMoney calls do nothing.
        /// </summary>
        private bool isMoneyAdd = false;

        private float playMusicDelay = 0f;

        /// <summary>
        /// Makes the tutorial popup check run at most once.
        /// </summary>
        private bool popupVisible = false;

        private int starCounter;

		private void Awake()
		{
			// Assumes stars holds at least three entries.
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

            SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);

            // Stores MainMenu as the parent scene that BMMenuBar checks when choosing its back
            // sprite.
            ParentScene = BMScenesList.MainMenu;

            CurrentScreen = this;

            // The countdown starts only after all stars have appeared. Play, Restart, Home or the
            // later sequence can credit the money sooner.
            addMoneyDelay = 2f;

            BMSoundManager.StopMusic();

            currentLevel = LevelManager.Instance.CurrentLevelIndex;

            gameplayMoney = GameplayManager.Instance.GetMoney();
            gameplayTip = GameplayManager.Instance.GetTipMoney();

			newIngredientText.text = BMLanguagePack.GetTranslatedString("TID_NEW");
			ingredientInfoText.text = BMLanguagePack.GetTranslatedString("TID_NEW_UNLOCK");

			// The tip is excluded from the displayed base earnings, and both lines show 0 when the
			// base is zero or less. Example: 150 earned with a 30 tip shows 120 and 30; 20 earned
			// with a 30 tip shows 0 and 0.
			int shownMoney = (int)(gameplayMoney - gameplayTip);
			int shownTip = (int)gameplayTip;
			if (shownMoney <= 0)
            {
                shownMoney = 0;
                shownTip = 0;
            }
            moneyText.text = string.Empty + shownMoney;
            tipText.text = string.Empty + shownTip;

            LevelDescriptor level = LevelManager.Instance.CurrentLevel;

            starCounter = 0;

            for (int i = 0; i < 3; i++)
            {
                // Each threshold is checked on its own, so money at or above a star's score earns
                // that star.
                if (gameplayMoney >= level.GetScoreForStar(i))
                {
                    showStar[i] = true;
                    starCounter++;
                }
            }

            if (starCounter > 0)
            {
                applause.Play();
            }
            else
            {
                loseAudio.Play();
            }

            // The best is replaced when the total equals or beats the stored base plus tip. The
            // star count is stored only together with a new best, so a worse run never lowers it.
            if (gameplayMoney >= level.PlayerBestScore + level.PlayerBestTip)
            {
                level.PlayerBestScore = (int)(gameplayMoney - gameplayTip);
                level.PlayerBestTip = (int)gameplayTip;
                level.PlayerStarsCount = starCounter;
            }

            // Reaching the first star's score counts as passing the level.
            if (gameplayMoney >= level.StarScoreValue1)
            {
                // %d in the translated title becomes the one-based level number.
                titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVEL_COMPLETED").Replace("%d", string.Empty + (currentLevel + 1));

                // Only the first pass unlocks the next level, so discoveries are detected once per
                // unlock. Nothing is unlocked when currentLevel is 44 or more.
                if (currentLevel < 44 && !LevelManager.Instance.CanPlayLevel(currentLevel + 1))
                {
                    LevelManager.Instance.EnableLevel(currentLevel + 1);
                    LevelManager.Instance.CheckIfDiscovered();

                    List<EquipmentUpgradeDescriptor> list = new List<EquipmentUpgradeDescriptor>();
                    EquipmentUpgradeManager.Instance.DetectRecentlyDiscovered(list);

                    if (list.Count > 0)
                    {
                        // Each discovered upgrade becomes its default sprite plus its translated
                        // name for the cycling panel.
                        ingredientsSprite = list.Select(x =>
						{ 
                            return new IngredientDiscoveryItem
                            {
                                Sprite = x.DefaultSprite,
                                TranslatedString = BMLanguagePack.GetTranslatedString(x.EQ_TID)
                            };
						}).ToArray();

						newIngredientAvailable = true;
					}

					// Nothing shows yet, because newIngredientDelay is still positive here.
					UpdateIngredients();
				}
            }
            else
            {
                titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVELFAIL");
            }

			UserCareer.Instance.Save();
		}

        private void Update()
        {
            // While any star is pending, everything else waits.
            if (showStar[0] || showStar[1] || showStar[2])
            {
                starsDelay += Time.deltaTime;

                if (starsDelay >= starShowDelay)
                {
                    starsDelay = 0f;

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
                if (addMoneyDelay > 0f)
                {
                    addMoneyDelay -= Time.deltaTime;

                    if (addMoneyDelay <= 0f)
                    {
                        AddMoney();
                    }
                }

				// When there are new ingredients, the badge countdown must finish before the music
				// and button branch below starts counting.
				if (newIngredientAvailable && newIngredientDelay > 0f)
				{
					newIngredientDelay -= Time.deltaTime;

					if (newIngredientDelay <= 0f)
					{
						newIngredient.SetActive(true);
					}
				}
				else
				{
					playMusicDelay += Time.deltaTime;

					// After the 1.5 s delay this block runs every frame; the checks below keep
					// each action from repeating.
					if (playMusicDelay > 1.5f)
					{
						BMSoundManager.PlayMusic("music_01");

						if (playButton != null && !playButton.activeSelf)
						{
							// Play appears only if the next level is unlocked, which after a
							// failed run requires an earlier pass.
							if (currentLevel < 44 && LevelManager.Instance.CanPlayLevel(currentLevel + 1))
							{
								playButton.SetActive(true);
							}
						}

						if (homeButton != null && !homeButton.activeSelf)
						{
							homeButton.SetActive(true);
						}

						if (restartButton != null && !restartButton.activeSelf)
						{
							restartButton.SetActive(true);
						}

                        // Below index 44, a run with at least one star may open one tutorial
                        // popup. Otherwise, such a run marks the game finished once and loads the
                        // congratulations scene.
                        if (currentLevel < 44)
                        {
							if (starCounter > 0 && !popupVisible)
							{
								AddMoney();

								// Tutorials are tried in this order and at most one opens.
								// popupVisible is set even when none can run, so the check is
								// never repeated.
								if (TutorialsList.MenuTutorial_UpgradeBowl.CanExecute)
								{
									BMInfoScreen.InitUpgradeBowl();
									TutorialsList.MenuTutorial_UpgradeBowl.Execute();
									SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
								}
								else if (TutorialsList.MenuTutorial_UpgradeIngredient.CanExecute)
								{
									BMInfoScreen.InitUpgradeIngredient();
									TutorialsList.MenuTutorial_UpgradeIngredient.Execute();
									SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
								}
								else if (TutorialsList.MenuTutorial_UpgradeYoghurtMachine.CanExecute)
								{
									BMInfoScreen.InitUpgradeYoghurtMachine();
									TutorialsList.MenuTutorial_UpgradeYoghurtMachine.Execute();
									SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
								}
                                else if (TutorialsList.MenuTutorial_UpgradeDecorations.CanExecute)
                                {
									BMInfoScreen.InitUpgradeDecorations();
                                    TutorialsList.MenuTutorial_UpgradeDecorations.Execute();
                                    SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
                                }

								popupVisible = true;
							}
						}
                        else if (starCounter > 0 && !UserCareer.Instance.IsGameFinished)
                        {
                            UserCareer.Instance.IsGameFinished = true;
							AddMoney();
							BMSoundManager.PlaySound("menu1");
                            SceneManager.LoadScene(BMScenesList.Congratulations, LoadSceneMode.Single);
                        }
					}
                }
            }

            // Runs every frame so the ingredient panel keeps cycling after the badge appears.
            UpdateIngredients();
        }

		private void UpdateIngredients()
		{
			// ingredientsSprite is filled before newIngredientAvailable is ever set, so it is
			// non-null here.
			if (newIngredientAvailable && newIngredientDelay <= 0f)
			{
                if (ingredientTime == 0f)
                {
                    // Each item starts 100 units below its resting position.
                    ingredientPanel.anchoredPosition = new Vector2(0f, -100f);

                    ingredientID++;
                    if (ingredientID >= ingredientsSprite.Length)
                    {
                        ingredientID = 0;
                    }
					ingredientIcon.sprite = ingredientsSprite[ingredientID].Sprite;
					ingredientName.text = ingredientsSprite[ingredientID].TranslatedString;
                }

                ingredientTime += Time.deltaTime;

                // For 3 seconds the panel moves toward y 0 with a step of Time.deltaTime × 200.
                // After that, with more than one item, it moves toward y 100 and resets the timer
                // once there, which loads the next item. A single item stays in place.
                if (ingredientTime < 3f)
                {
					var pos = ingredientPanel.anchoredPosition;

					pos.y = pos.y.InterpolateTowards(0f, Time.deltaTime * 200f);

					ingredientPanel.anchoredPosition = pos;
                }
                else if (ingredientsSprite.Length > 1) // only switch if needed
                {
					var pos = ingredientPanel.anchoredPosition;


					pos.y = pos.y.InterpolateTowards(100f, Time.deltaTime * 200f);

					ingredientPanel.anchoredPosition = pos;

                    if (Mathf.Approximately(pos.y, 100f))
                    {
						ingredientTime = 0f;
					}
                }
            }
		}

        private void AddMoney()
        {
            // The flag lets the buttons, the timer and the tutorial path all call this, while the
            // money is credited and saved only once.
            if (!isMoneyAdd)
            {
				UserCareer.Instance.AddMoney(gameplayMoney);
				UserCareer.Instance.Save();
                isMoneyAdd = true;
			}
        }

        private void NextLevel()
        {
            LevelManager.Instance.PlayNextLevel();
        }

        public void Play()
        {
            AddMoney();
            BMSoundManager.PlaySound("menu1");
            // Advancing the level first means the level info scene opens on the next level.
            NextLevel();
            SceneManager.LoadScene(BMScenesList.LevelInfo, LoadSceneMode.Single);
        }

        public void Restart()
        {
            AddMoney();
            BMSoundManager.PlaySound("menu1");
            // Reopens the level info scene without changing the current level.
            SceneManager.LoadScene(BMScenesList.LevelInfo, LoadSceneMode.Single);
        }

        public void Home()
        {
            AddMoney();
            BMSoundManager.PlaySound("menu1");
            SceneManager.LoadScene(BMScenesList.MainMenu, LoadSceneMode.Single);
        }
    }

}
