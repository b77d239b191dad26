/*
 * Level result screen that works out earnings, stars and completion from the finished gameplay,
 * saves best results and unlocks, then plays a timed sequence in Update. Stars appear one per
 * second and earnings are credited after a delay. A panel of new unlocks may slide in. After a
 * further pause, music restarts, the buttons appear, and at most one tutorial purchase popup or
 * the congratulations scene is triggered. AddMoney's flag credits gameplay money once, whichever
 * path reaches it first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.BurgerManager
{
	public class BMScoreScreen : UIScreen
	{
		private const float starShowDelay = 1.0f;

		public GameObject[] stars;
		public GameObject[] starsEmpty;
		public Text titleText;
		public Text moneyText;
		public Text tipText;
		public GameObject newIngredient;
		/// <summary>
		/// Indexed by the equipment IDs in the new unlock list.
		/// </summary>
		public Sprite[] ingredientsSprites = new Sprite[BMEquipmentParam.eMax];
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
		private bool newIngredientAvailable = false;
		/// <summary>
		/// Seconds after the star phase ends before the unlock panel appears.
		/// </summary>
		private float newIngredientDelay = 2.0f;
		private float ingredientTime;
		private int ingredientID;
		/// <summary>
		/// Sprites of this level's new unlocks, in newUnlockList order.
		/// </summary>
		private Sprite[] ingredientsSprite;
		private bool[] showStar = new bool[3];
		private float starsDelay;
		private float addMoneyDelay;
		private bool isMoneyAdd;
		private float playMusicDelay;
		private bool popupVisible = false;
		private int starCounter;

		/// <summary>
		/// Stars start hidden, and the buttons appear only later in Update's sequence; stars needs
		/// at least three entries.
		/// </summary>
		void Awake ()
		{
			for (int i = 0; i < 3; ++i) {
				showStar [i] = false;
				stars [i].SetActive (false);
			}

			newIngredient.SetActive (false);
			playButton.SetActive(false);
			homeButton.SetActive(false);
			restartButton.SetActive(false);
		}

		// Use this for initialization
		public override void Start ()
		{
			base.Start ();
			SceneManager.LoadScene (BMScenesList.MenuBar, LoadSceneMode.Additive);
			ParentScene = BMScenesList.MainMenu;

			CurrentScreen = this;

			addMoneyDelay = 2.0f;

			BMSoundManager.StopMusic ();

			currentLevel = BMUserCareer.GetCurrentLevelID ();
			gameplayMoney = BMGameplayManager.GetMoney ();
			gameplayTip = BMGameplayManager.GetTip ();

			newIngredientText.text = BMLanguagePack.GetTranslatedString ("TID_NEW");
			ingredientInfoText.text = BMLanguagePack.GetTranslatedString ("TID_NEW_UNLOCK");

			// The shown earnings exclude the tip, and a zero or negative remainder shows both as
			// 0. Example: money 250 with tip 30 shows 220 and 30.
			int money = (int)(gameplayMoney - gameplayTip);
			int tip = (int)gameplayTip;

			if (money <= 0) {
				money = 0;
				tip = 0;
			}

			moneyText.text = "" + money;
			tipText.text = "" + tip;

			BMLevelInfo info = BMUserCareer.levelInfo [currentLevel];

			// Stars are counted against total money including the tip. With thresholds 100, 200
			// and 300 and 250 earned, stars 0 and 1 are set, so starCounter is 2.
			starCounter = 0;
			for (int i = 0; i < 3; ++i) {
				if (gameplayMoney >= info.starsScore [i]) {
					showStar [i] = true;
					starCounter++;
				}
			}

			if (starCounter > 0) {
				applause.Play ();
			} else {
				loseAudio.Play ();
			}

			// The best record is replaced only when net earnings beat the stored best, and Max
			// keeps the stars from dropping.
			if (gameplayMoney - gameplayTip > info.userMoney) {
				info.userMoney = (int)(gameplayMoney - gameplayTip);
				info.userTip = (int)gameplayTip;
				info.userStars = Mathf.Max(info.userStars, starCounter);
			}

			// Reaching the first star threshold completes the level.
			if (gameplayMoney >= info.starsScore [0]) {
				titleText.text = BMLanguagePack.GetTranslatedString ("TID_LEVEL_COMPLETED").Replace ("%d", "" + (currentLevel + 1));

				// This guards access to the next level's entry. The unlock branch runs only the
				// first time the next level becomes available, so replays do not rebuild the
				// unlock list.
				if (currentLevel < 44) {
					if (!BMUserCareer.levelInfo [currentLevel + 1].available) {
						BMUserCareer.levelInfo [currentLevel + 1].available = true;
						BMUserCareer.CheckUnlockEquipment ();
						BMUserCareer.FindNewUnlockForLevel (currentLevel + 1);

						if (BMUserCareer.newUnlockList.Count > 0) {
							int equipmentID = 0;
							int count = BMUserCareer.newUnlockList.Count;
							ingredientsSprite = new Sprite[count];
							for (int i = 0; i < count; ++i) {
								equipmentID = BMUserCareer.newUnlockList [i];
								ingredientsSprite [i] = ingredientsSprites [equipmentID];
							}

							newIngredientAvailable = true;
						}
					}
				}
			} else {
				titleText.text = BMLanguagePack.GetTranslatedString ("TID_LEVELFAIL");
			}

			// Best results and unlocks are saved at once, before AddMoney credits any earnings.
			BMUserCareer.Save ();
		}
	
		// Update is called once per frame
		void Update ()
		{
			// First phase: each second reveals the lowest-indexed pending star, so two earned
			// stars take two seconds.
			if (showStar [0] || showStar [1] || showStar [2]) {
				starsDelay += Time.deltaTime;

				if (starsDelay >= 1.0f) {
					starsDelay = 0.0f;
			
					for (int i = 0; i < 3; ++i) {
						if (showStar [i]) {
							stars [i].SetActive (true);
							showStar [i] = false;
							break;
						}
					}
				}
			} else {
				// Second phase: two seconds after the last star, or at once when no star was
				// earned, the earnings are credited.
				if (addMoneyDelay > 0.0f) {
					addMoneyDelay -= Time.deltaTime;
					if (addMoneyDelay <= 0.0f) {
						AddMoney ();
					}
				}

				// While unlocks exist, this branch is taken until the 2-second delay runs out, so
				// the button countdown below only starts after the panel appears.
				if (newIngredientAvailable && newIngredientDelay > 0.0f) {
					newIngredientDelay -= Time.deltaTime;
					if (newIngredientDelay <= 0.0f) {
						newIngredient.SetActive (true);
					}
				} else {
					// After 1.5 more seconds this block runs every frame; the activeSelf checks
					// and popupVisible keep its effects from repeating.
					playMusicDelay += Time.deltaTime;
					if (playMusicDelay > 1.5f) {
						BMSoundManager.PlayMusic ("music_01");

						// Play only appears when a next level exists and is available.
						if (playButton != null && !playButton.activeSelf && currentLevel < 44 && BMUserCareer.levelInfo [currentLevel + 1].available) {
							playButton.SetActive (true);
						}
						if (homeButton != null && !homeButton.activeSelf) {
							homeButton.SetActive (true);
						}
						if (restartButton != null && !restartButton.activeSelf) {
							restartButton.SetActive (true);
						}

						if (currentLevel < 44) {
							if (starCounter > 0 && !popupVisible) {
								// Earnings are credited first, so the affordability checks below
								// include this level's money.
								AddMoney ();
								// The checks run in a fixed order and only the first match opens a
								// popup. Its flag is cleared, so that tutorial is not offered
								// again.
								if (BMUserCareer.tutorialOvenBuy && BMUserCareer.equipment[BMEquipmentParam.eFryingPanNum].GetCurrentLevel () == 0 && UserCareer.Instance.HasMoney (BMUserCareer.equipment[BMEquipmentParam.eFryingPanNum].GetUpgradePrice (1))) {
									BMInfoScreen.InitOven ();
									SceneManager.LoadScene (BMScenesList.InfoPopup, LoadSceneMode.Additive);
									BMUserCareer.tutorialOvenBuy = false;

								} else if (BMUserCareer.tutorialPlateBuy && BMUserCareer.equipment[BMEquipmentParam.eBurgerPlate].GetCurrentLevel () == 0 && UserCareer.Instance.HasMoney (BMUserCareer.equipment[BMEquipmentParam.eBurgerPlate].GetUpgradePrice (1))) {
									BMInfoScreen.InitPlate ();
									SceneManager.LoadScene (BMScenesList.InfoPopup, LoadSceneMode.Additive);
									BMUserCareer.tutorialPlateBuy = false;

								} else if (BMUserCareer.tutorialIngredientBeefBuy && BMUserCareer.equipment[BMEquipmentParam.eBeef].GetCurrentLevel () == 0 && UserCareer.Instance.HasMoney (BMUserCareer.equipment[BMEquipmentParam.eBeef].GetUpgradePrice (1))) {
									BMInfoScreen.InitBeefBuy ();
									SceneManager.LoadScene (BMScenesList.InfoPopup, LoadSceneMode.Additive);
									BMUserCareer.tutorialIngredientBeefBuy = false;

								} else if (BMUserCareer.tutorialIngredientRollBuy && BMUserCareer.equipment[BMEquipmentParam.eRoll].GetCurrentLevel () == 0 && UserCareer.Instance.HasMoney (BMUserCareer.equipment[BMEquipmentParam.eRoll].GetUpgradePrice (1))) {
									BMInfoScreen.InitRollBuy ();
									SceneManager.LoadScene (BMScenesList.InfoPopup, LoadSceneMode.Additive);
									BMUserCareer.tutorialIngredientRollBuy = false;

								} else if (BMUserCareer.tutorialIngredientCheeseBuy && BMUserCareer.equipment[BMEquipmentParam.eCheeseForBurger].GetCurrentLevel () == 0 && UserCareer.Instance.HasMoney (BMUserCareer.equipment[BMEquipmentParam.eCheeseForBurger].GetUpgradePrice (1))) {
									BMInfoScreen.InitCheeseBuy ();
									SceneManager.LoadScene (BMScenesList.InfoPopup, LoadSceneMode.Additive);
									BMUserCareer.tutorialIngredientCheeseBuy = false;

								} else if (BMUserCareer.tutorialDecorationBuy && BMUserCareer.decorationUpgrade[BMDecorationParam.eChair].GetCurrentLevel () == 0 && UserCareer.Instance.HasMoney (BMUserCareer.decorationUpgrade[BMDecorationParam.eChair].GetUpgradePrice (1))) {
									BMInfoScreen.InitDecoration ();
									SceneManager.LoadScene (BMScenesList.InfoPopup, LoadSceneMode.Additive);
									BMUserCareer.tutorialDecorationBuy = false;
								}

								// This is set even when no tutorial matched, so the checks run
								// once per score screen.
								popupVisible = true;
							}
						} else if (BMUserCareer.congratulationScreen) {
							BMUserCareer.congratulationScreen = false;
							AddMoney ();
							BMSoundManager.PlaySound ("menu1");
							SceneManager.LoadScene (BMScenesList.Congratulations);
						}
					}
				}
			}

			UpdateIngredients ();
		}

		private void UpdateIngredients ()
		{
			// Each round resets the panel to y -100, advances ingredientID, slides the panel
			// toward 0 for 3 seconds, then slides it to 100 and starts the next round when it
			// arrives. With one unlock the panel stays up after the first slide-in. Because of the
			// pre-increment, the first unlock shown is index 1 when there are several, and index 0
			// when there is one.
			if (newIngredientAvailable && newIngredientDelay <= 0.0f) {
				if (ingredientTime == 0.0f) {
					ingredientPanel.anchoredPosition = new Vector2 (0, -100);
					++ingredientID;
					if (ingredientID >= BMUserCareer.newUnlockList.Count) {
						ingredientID = 0;
					}

					ingredientIcon.sprite = ingredientsSprite [ingredientID];
					ingredientName.text = BMLanguagePack.GetTranslatedString (BMEquipmentParam.name [BMUserCareer.newUnlockList [ingredientID]]);
				}

				ingredientTime += Time.deltaTime;

				if (ingredientTime < 3.0f) {
					Vector2 pos = ingredientPanel.anchoredPosition;
					pos.y = BMApplicationData.Lerp (pos.y, 0, Time.deltaTime * 200.0f);
					ingredientPanel.anchoredPosition = pos;
				} else if (BMUserCareer.newUnlockList.Count > 1) {
					Vector2 pos = ingredientPanel.anchoredPosition;
					pos.y = BMApplicationData.Lerp (pos.y, 100, Time.deltaTime * 200.0f);
					ingredientPanel.anchoredPosition = pos;

					if (Mathf.Approximately (pos.y, 100)) {
						ingredientTime = 0.0f;
					}
				}
			}
		}
	
		/// <summary>
		/// Called from the timer, the tutorial branch, the congratulations branch and all three
		/// buttons. isMoneyAdd ensures the full gameplay money, tip included, is credited and saved
		/// only once.
		/// </summary>
		private void AddMoney ()
		{
			if (!isMoneyAdd) {
				UserCareer.Instance.AddMoney (gameplayMoney);
				UserCareer.Instance.Save ();
				
				isMoneyAdd = true;
			}
		}

		private void NextLevel ()
		{
			// Advances the career's level only when the next level exists, is available, and
			// BMUserCareer.currentLevel already equals it.
			if (currentLevel + 1 < BMUserCareer.maxLevel && currentLevel + 1 == BMUserCareer.currentLevel && BMUserCareer.levelInfo [currentLevel + 1].available) {
				BMUserCareer.currentLevel++;
			}
		}

		public void Play ()
		{
			AddMoney ();
			BMSoundManager.PlaySound ("menu1");
			NextLevel ();
			SceneManager.LoadScene (BMScenesList.LevelInfo);
		}

		public void Restart ()
		{
			AddMoney ();
			BMSoundManager.PlaySound ("menu1");
			// currentLevel is left unchanged, so the level info scene opens for the same level.
			SceneManager.LoadScene (BMScenesList.LevelInfo);
		}

		public void Home ()
		{
			AddMoney ();
			BMSoundManager.PlaySound ("menu1");

			SceneManager.LoadScene (BMScenesList.MainMenu);
		}
	}
}
