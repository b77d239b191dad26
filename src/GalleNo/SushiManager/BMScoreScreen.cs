/*
 * Shows the end-of-level result and applies it to the career. Start splits earnings into base
 * money and tip, counts stars against the level thresholds, keeps best results, and on reaching
 * the first star unlocks the next level with its dish and new ingredients, then saves. Update
 * plays a timed sequence: stars appear one per second, the earnings are credited, a new-ingredient
 * banner may appear and cycle, and after a pause come the menu music, the buttons and at most one
 * tutorial popup or the congratulations scene. AddMoney is guarded, so the earnings are credited
 * once whichever path calls it first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

namespace GalleNo.SushiManager
{
	public class BMScoreScreen : UIScreen
	{
		private const float starShowDelay = 1.0f;

		public Sprite[] ingredientsSprites = new Sprite[BMEquipmentParam.eMax];

		public GameObject[] stars;
		public GameObject[] starsEmpty;

		public Text titleText;
		public Text moneyText;
		public Text tipText;

		public GameObject newDish;
		public Image newDishImage;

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


		

		private int currentLevel = 0;
		private float gameplayMoney = 0.0f;
		private float gameplayTip = 0.0f;

		/// <summary>
		/// Set in Start for each star earned this round, then cleared one at a time by Update as
		/// the stars appear.
		/// </summary>
		private bool[] showStar = new bool[3];
		private float starsDelay = 0.0f;

		/// <summary>
		/// Set to 2 seconds in Start and counted down only after all stars are shown; reaching zero
		/// credits the earnings.
		/// </summary>
		private float addMoneyDelay = 0.0f;
		private bool isMoneyAdd = false;

		/// <summary>
		/// Counts down only when a new unlock exists; at zero the banner appears and
		/// UpdateIngredients starts cycling it.
		/// </summary>
		private float newIngredientDelay = 2.0f;
		private float playMusicDelay = 0.0f;

		private bool newIngredientAvailable = false;
		private float ingredientTime = 0;
		private int ingredientID = 0;
		private Sprite[] ingredientsSprite;
        
		/// <summary>
		/// Set after the single tutorial check, so that check runs once.
		/// </summary>
		private bool popupVisible = false;

		private int starCounter = 0;

		void Awake()
		{
			// Stars start hidden so Update can reveal them in order.
			for(int i=0; i<3; i++)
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

			// The menu bar is added on top, and ParentScene makes back lead to the main menu.
			SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);
			UIScreen.ParentScene = BMScenesList.MainMenu;

			UIScreen.CurrentScreen = this;
			addMoneyDelay = 2.0f;

			BMSoundManager.StopMusic();

			currentLevel = BMUserCareer.GetCurrentLevelID();
			gameplayMoney = BMGameplayManager.GetMoney();
			gameplayTip = BMGameplayManager.GetTip();

			newIngredientText.text = BMLanguagePack.GetTranslatedString("TID_NEW");

			ingredientInfoText.text = BMLanguagePack.GetTranslatedString("TID_NEW_UNLOCK");

			// Money 120 with tip 20 shows 100 and 20; when the tip equals or exceeds the total,
			// both show 0.
			int money = (int)(gameplayMoney - gameplayTip);
			int tip = (int)gameplayTip;
			if(money <= 0){
				money = 0;
				tip = 0;
			}
			moneyText.text = "" + money;
			tipText.text = "" + tip;

			BMLevelInfo levelInfo = BMUserCareer.levelInfo[currentLevel];

			starCounter = 0;
			for(int i=0; i<3; i++)
			{
				// Stars compare total money, tip included: thresholds 100, 200 and 300 with 250
				// earned set stars 0 and 1, so starCounter is 2.
				if(gameplayMoney >= levelInfo.starsScore[i])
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

			// Best base money and its tip are replaced together only when this round's base is
			// higher; the star count keeps its best on its own.
			if(gameplayMoney - gameplayTip > levelInfo.userMoney)
			{
				levelInfo.userMoney = (int)(gameplayMoney - gameplayTip);
				levelInfo.userTip = (int)gameplayTip;
			}
			levelInfo.userStars = Mathf.Max(levelInfo.userStars, starCounter);

			//  Определить какая звезда была получена
			if(gameplayMoney >= levelInfo.starsScore[0])
			{
				titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVEL_COMPLETED").Replace("%d", ""+(currentLevel+1));
				
				// Up to level 64 a successor can be unlocked, and only the first time, so replays
				// do not repeat the dish, equipment or unlock steps.
				if(currentLevel < 64 && BMUserCareer.levelInfo[currentLevel+1].available == false)
				{
					if(levelInfo.unlockDish != 0 && BMUserCareer.levelInfo[currentLevel+1].available == false)
					{
						BMFoodContainer[] foodList = BMFoodPrefabs.GetFood().containers;

						// A zero unlockDish skips this lookup; First throws when no container has
						// the matching orderID.
						BMFoodContainer container = foodList.Where(x =>  x.orderID == levelInfo.unlockDish ).First();
						container.isUnlocked = true;
						newDish.SetActive(true);
						newDishImage.sprite = container.GetComponent<SpriteRenderer>().sprite;

						// Points the encyclopedia at the new dish.
						EncyklopediaContentBuilder.currentElementID = container.orderID;

					}
							
					
					BMUserCareer.levelInfo[currentLevel+1].available = true;
					BMUserCareer.CheckUnlockEquipment();
					BMUserCareer.FindNewUnlockForLevel(currentLevel+1);
					if(BMUserCareer.newUnlockList.Count > 0)
					{
						int index = 0;
						int count = BMUserCareer.newUnlockList.Count;
						// Sprites are looked up by equipment index, so a list of 3 and 5 copies
						// ingredientsSprites[3] and ingredientsSprites[5].
						ingredientsSprite = new Sprite[count];
						for(int i=0; i<count; i++)
						{
							index = BMUserCareer.newUnlockList[i];
							ingredientsSprite[i] = ingredientsSprites[index];
						}
						newIngredientAvailable = true;
					}
				}
			}
			else
				titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVELFAIL");

			BMUserCareer.Save();
		}

		void Update()
		{
			// Star phase: one star per second in index order; later phases wait until every flag
			// is cleared, and with no stars they start at once.
			if(showStar[0] || showStar[1] || showStar[2])
			{
				starsDelay += Time.deltaTime;
				if(starsDelay >= 1.0f)
				{
					starsDelay = 0.0f;
					for(int i=0; i<3; i++)
					{
						if(showStar[i])
						{
							stars[i].SetActive(true);
							showStar[i] = false;
							break;
						}
					}
				}
			}else
			{
				if(addMoneyDelay > 0.0f)
				{
					addMoneyDelay-=Time.deltaTime;
					if(addMoneyDelay <= 0.0f)
					{
						AddMoney();
					}
				}

				if(newIngredientAvailable && newIngredientDelay > 0)
				{
					newIngredientDelay-=Time.deltaTime;
					if(newIngredientDelay <= 0.0f)
					{
						newIngredient.SetActive(true);
					}
				}else
				{
					// Reached when there is no new ingredient or after its banner has appeared;
					// 1.5 seconds later the final step runs.
					playMusicDelay+=Time.deltaTime;
					if(playMusicDelay > 1.5f)
					{
						BMSoundManager.PlayMusic("music_01");

						if(playButton != null && playButton.activeSelf == false)
						{
							// Play appears only when a next level exists and is unlocked, so a
							// failed level offers only home and restart.
							if(currentLevel < 64 && BMUserCareer.levelInfo[currentLevel+1].available)
							{
								playButton.SetActive(true);
							}
						}

						if(homeButton != null && homeButton.activeSelf == false)
						{
							homeButton.SetActive(true);
						}

						if(restartButton != null && restartButton.activeSelf == false)
						{
							restartButton.SetActive(true);
						}

						if(currentLevel < 64)
						{
							// Only a round with at least one star gets the tutorial check. Money
							// is credited first so HasMoney sees the earnings, the first tutorial
							// whose flag is set, whose item is at level 0 and affordable wins, and
							// its flag clears. popupVisible is set even when none qualifies.
							if(starCounter > 0 && popupVisible == false)
							{
								AddMoney();
								if(BMUserCareer.tutorialOvenBuy &&
								    BMUserCareer.equipment[BMEquipmentParam.eSushiRoller].GetCurrentLevel() == 0 &&
								    UserCareer.Instance.HasMoney(BMUserCareer.equipment[BMEquipmentParam.eSushiRoller].GetUpgradePrice(1)))
								{
									BMInfoScreen.InitOven();
									SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
									BMUserCareer.tutorialOvenBuy = false;
								}
								else
								if(BMUserCareer.tutorialPlateBuy &&
								    BMUserCareer.equipment[BMEquipmentParam.eGreenTea].GetCurrentLevel() == 0 &&
								    UserCareer.Instance.HasMoney(BMUserCareer.equipment[BMEquipmentParam.eGreenTea].GetUpgradePrice(1)))
								{
									BMInfoScreen.InitPlate();
									SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
									BMUserCareer.tutorialPlateBuy = false;
								}
								else
								if(BMUserCareer.tutorialIngredientBeefBuy &&
								    BMUserCareer.equipment[BMEquipmentParam.eWhiteTea].GetCurrentLevel() == 0 &&
								    UserCareer.Instance.HasMoney(BMUserCareer.equipment[BMEquipmentParam.eWhiteTea].GetUpgradePrice(1)))
								{
									BMInfoScreen.InitBeefBuy();
									SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
									BMUserCareer.tutorialIngredientBeefBuy = false;
								}
								else
								if(BMUserCareer.tutorialDecorationBuy &&
								    BMUserCareer.decorationUpgrade[BMDecorationParam.eBonsaiTree].GetCurrentLevel() == 0 &&
								    UserCareer.Instance.HasMoney(BMUserCareer.decorationUpgrade[BMDecorationParam.eBonsaiTree].GetUpgradePrice(1)))
								{
									BMInfoScreen.InitDecoration();
									SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
									BMUserCareer.tutorialDecorationBuy = false;
								}
								popupVisible = true;
							}
						}else
						if(BMUserCareer.congratulationScreen)
						{
							// Beyond level 64 a pending congratulations flag replaces the popup
							// chain: it is cleared, money is credited and the congratulations
							// scene loads.
							BMUserCareer.congratulationScreen = false;
							AddMoney();
							BMSoundManager.PlaySound ("menu1");
							SceneManager.LoadScene(BMScenesList.Congratulations, LoadSceneMode.Single);
						}

					}
				}
			}
			// Called on every frame, the star phase included, but it acts only once the banner
			// delay has run out.
			UpdateIngredients();
		}

		private void UpdateIngredients()
		{
			if(newIngredientAvailable && newIngredientDelay <= 0.0f)
			{
				// A zero time marks a new cycle: the panel restarts at y -100 and the next unlock
				// is picked; the increment comes first, so with three unlocks the order is 1, 2,
				// 0.
				if(ingredientTime == 0)
				{
					ingredientPanel.anchoredPosition = new Vector2(0, -100.0f);
					ingredientID++;
					if(ingredientID >= BMUserCareer.newUnlockList.Count)
						ingredientID = 0;
					ingredientIcon.sprite = ingredientsSprite[ingredientID];
					ingredientName.text = BMLanguagePack.GetTranslatedString(BMEquipmentParam.name[BMUserCareer.newUnlockList[ingredientID]]);
				}
				ingredientTime += Time.deltaTime;
				// For 3 seconds the panel eases toward y 0; after that, with more than one unlock
				// it eases to 100 and restarts the cycle on arrival, while a single unlock stays
				// in place.
				if(ingredientTime < 3.0f)
				{
					Vector2 pos = ingredientPanel.anchoredPosition;
					pos.y = BMApplicationData.Lerp(pos.y, 0, Time.deltaTime*200);
					ingredientPanel.anchoredPosition = pos;
				}else
				if(BMUserCareer.newUnlockList.Count > 1)
				{
					Vector2 pos = ingredientPanel.anchoredPosition;
					pos.y = BMApplicationData.Lerp(pos.y, 100.0f, Time.deltaTime*200);
					ingredientPanel.anchoredPosition = pos;
					if(Mathf.Approximately(pos.y,100.0f))
					{
						ingredientTime = 0;
					}
				}

			}
		}

		private void AddMoney()
		{
			// The flag makes repeat calls from Update, Play, Restart and Home credit the earnings
			// only once.
			if(isMoneyAdd == false)
			{
				UserCareer.Instance.AddMoney(gameplayMoney);
				isMoneyAdd = true;
				BMUserCareer.Save();
			}
		}

		private void NextLevel()
		{
			// Advances the career's currentLevel only when it equals this level's ID plus one,
			// that next ID is below maxLevel and it is unlocked.
			if(currentLevel+1 < BMUserCareer.maxLevel && (currentLevel+1) == BMUserCareer.currentLevel)
			{
				if(BMUserCareer.levelInfo[currentLevel+1].available)
				{
					BMUserCareer.currentLevel ++;
				}
			}
		}

		/// <summary>
		/// Play advances the level before opening level info, whereas Restart opens it without
		/// advancing.
		/// </summary>
		public void Play()
		{
			AddMoney();
			BMSoundManager.PlaySound ("menu1");
			NextLevel();
			SceneManager.LoadScene(BMScenesList.LevelInfo,LoadSceneMode.Single);

		}
		public void Restart()
		{
			AddMoney();
			BMSoundManager.PlaySound ("menu1");
			SceneManager.LoadScene(BMScenesList.LevelInfo,LoadSceneMode.Single);
		}

		public void Home()
		{
			AddMoney();
			BMSoundManager.PlaySound("menu1");
			SceneManager.LoadScene(BMScenesList.MainMenu,LoadSceneMode.Single);
		}
	}
}
