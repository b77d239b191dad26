/*
 * Ends a level. Start scores the run against the level's star thresholds, updates the stored best
 * result, unlocks the next level, collects its new unlocks and saves. Update then plays a timed
 * sequence: stars appear one per second, earnings are credited two seconds later, and any
 * new-unlock panel appears and cycles. After a further pause the music restarts and the navigation
 * buttons appear. AddMoney credits the run's money at most once, whichever of the delay, the popup
 * step or a button reaches it first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
    public class BMScoreScreen : UIScreen
    {
        public GameObject[] stars;
        public GameObject[] starsEmpty;
        public Text titleText;
        public Text moneyText;
        public Text tipText;

        public Sprite[] ingredientsSprites=new Sprite[26];
        public GameObject newIngredient;
        /// <summary>
        /// Seconds after the stars finish before the unlock panel appears. Until it runs out, the
        /// music and button stage in Update is held back.
        /// </summary>
        private float newIngredientDelay = 2f;
        public RectTransform ingredientPanel;
        public Image ingredientIcon;
        public Text ingredientName;
        public Text ingredientInfoText;
        public Text newIngredientText;

        private const float starShowDelay = 1f;
        /// <summary>
        /// Marks stars that were earned but not yet revealed; Update clears one per starShowDelay.
        /// </summary>
        private bool[] showStar = new bool[3];

        public GameObject playButton;
        public GameObject homeButton;
        public GameObject restartButton;

        public AudioSource applause;
        public AudioSource loseAudio;

        private int currentLevel;
        private float gameplayMoney;
        private float gameplayTip;

        private bool newIngredientAvailable;
        private float ingredientTime;
        private int ingredientID;
        /// <summary>
        /// Sprites of the current unlocks in newUnlockList order, built in Start.
        /// </summary>
        private Sprite[] ingredientsSprite; 
       

        private float starsDelay;

        private float addMoneyDelay;
        private bool isMoneyAdd;
        private float playMusicDelay;
        private bool popupVisible;
        private int starCounter;
        private void Awake()
        {
            // Everything starts hidden, and Update reveals the stars and buttons later.
            for (int i = 0; i < 3; ++i)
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

            AdsManager.Instance.AdCounterAndPlayer();


            UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.MenuBar, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            UIScreen.ParentScene = BMScenesList.MainMenu;
            UIScreen.CurrentScreen = this;
            addMoneyDelay = 2f;
            BMSoundManager.StopMusic();
            currentLevel = BMUserCareer.GetCurrentLevelID();
            gameplayMoney = BMGameplayManager.GetMoney();
            gameplayTip = BMGameplayManager.GetTip();
            newIngredientText.text = BMLanguagePack.GetTranslatedString("TID_NEW", "default");
            ingredientInfoText.text = BMLanguagePack.GetTranslatedString("TID_NEW_UNLOCK", "default");
            // Displayed earnings leave out the tip, so money 300 with tip 50 shows 250 and 50. If
            // the tip covers the whole amount, both show 0.
            int tmpMoney = (int)(gameplayMoney - gameplayTip);
            int tmpTip = (int)gameplayTip;
            if (tmpMoney <= 0)
            {
                tmpMoney = 0;
                tmpTip = 0;
            }

            moneyText.text = "" + tmpMoney;
            tipText.text = "" + tmpTip;
            BMLevelInfo l = BMUserCareer.levelInfo[currentLevel];
            starCounter = 0;
            // Each threshold the full money reaches, tip included, counts one star. With
            // thresholds 100, 200 and 300, a run of 250 earns stars 0 and 1.
            for (int i = 0; i < 3; ++i)
            {
                if (gameplayMoney >= l.starsScore[i])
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
            // The stored best changes only when the tip-free money beats it, and stars never go
            // down. Stored 200 with 2 stars, then a run of 250 with 1 star, gives userMoney 250
            // and the new tip, while userStars stays 2.
            if (gameplayMoney - gameplayTip > l.userMoney)
            {
                l.userMoney = (int)(gameplayMoney - gameplayTip);
                l.userTip = (int)(gameplayTip);
                l.userStars = Mathf.Max(l.userStars, starCounter);
            }

            // Reaching the first star threshold counts as completing the level.
            if (gameplayMoney >= l.starsScore[0])
            {
                int completedLevels = BMUserCareer.GetCompletedLevels();
                if (completedLevels >= 15)
                {
                    GPGManager.CallAchivement("ACHIEVEMENT_LEVEL_15_ID");
                }
                titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVEL_COMPLETED", "default").Replace("%d", "" + (currentLevel + 1));
                // Index 44 is treated as the last level. The unlock and the unlock lookup run only
                // the first time the next level opens, so replays do not repeat them.
                if (currentLevel < 44 && !BMUserCareer.levelInfo[currentLevel + 1].available)
                {
                    BMUserCareer.levelInfo[currentLevel + 1].available = true;
                    BMUserCareer.CheckUnlockEquipment();
                    BMUserCareer.FindNewUnlockForLevel(currentLevel + 1);
                    if (BMUserCareer.newUnlockList.Count > 0)
                    {
                        int id = 0;
                        int count = BMUserCareer.newUnlockList.Count;
                        ingredientsSprite = new Sprite[count];
                        // Each unlock id indexes ingredientsSprites directly.
                        for (int i = 0; i < count; ++i)
                        {
                            id = BMUserCareer.newUnlockList[i];
                            ingredientsSprite[i] = ingredientsSprites[id];
                        }
                        newIngredientAvailable = true;
                    }
                }
            }
            else
            {
                titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVELFAIL", "default");
            }
            // Saved once, after the record and unlock changes above.
            BMUserCareer.Save();
        }

        private void Update()
        {
            // Nothing else in the sequence runs until every earned star is shown.
            if (showStar[0] || showStar[1] || showStar[2])
            {
                starsDelay += Time.deltaTime;
                if (starsDelay >= starShowDelay)
                {
                    starsDelay = 0;
                    for (int i = 0; i < 3; ++i)
                    {
                        // The break reveals only the lowest pending star per one-second tick.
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
                // Credits the run two seconds after the stars finish.
                if (addMoneyDelay > 0)
                {
                    addMoneyDelay -= Time.deltaTime;
                    if (addMoneyDelay <= 0)
                    {
                        AddMoney();
                    }
                }
                // While an unlock is still waiting to appear, the else branch is skipped. Music
                // and buttons therefore come only after the panel shows, or straight away when
                // there is no unlock.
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
                        BMSoundManager.PlayMusic("music_01");
                        // Play appears only if the next level is open, so a failed run that has
                        // not unlocked it offers only home and restart.
                        if (playButton != null && !playButton.activeSelf)
                        {
                            if (currentLevel < 44)
                            {
                                if (BMUserCareer.levelInfo[currentLevel + 1].available)
                                {
                                    playButton.SetActive(true);
                                }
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
                        // Before the last level, a starred result credits money here, and
                        // popupVisible keeps this step from repeating every frame.
                        if (currentLevel < 44)
                        {
                            if (starCounter > 0 && !popupVisible)
                            {
                                AddMoney();
                                popupVisible = true;
                            }
                        }
                        else if (BMUserCareer.congratulationScreen && starCounter > 0)
                        {
                            BMUserCareer.congratulationScreen = false;

                            AddMoney();
                            BMSoundManager.PlaySound("menu1");
                            UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.Congratulations);
                        }
                    }
                }
            }
            UpdateIngredients();

        }
        void UpdateIngredients()
        {
            // The panel cycles. At time 0 it drops to y -100 and loads the next unlock, wrapping
            // to index 0. For 3 seconds it eases toward y 0. Then, with more than one unlock, it
            // eases to y 100 and restarts with the following unlock once there. With a single
            // unlock it stays in place.
            if (newIngredientAvailable && newIngredientDelay <= 0)
            {
                if (ingredientTime == 0)
                {
                    ingredientPanel.anchoredPosition = new Vector2(0, -100);
                    ingredientID++;
                    if (ingredientID >= BMUserCareer.newUnlockList.Count)
                    {
                        ingredientID = 0;
                    }
                    ingredientIcon.sprite = ingredientsSprite[ingredientID];
                    ingredientName.text = BMLanguagePack.GetTranslatedString(BMEquipmentParam.name[BMUserCareer.newUnlockList[ingredientID]], "default");
                }
                ingredientTime += Time.deltaTime;
                if (ingredientTime < 3f)
                {
                    Vector2 posY = ingredientPanel.anchoredPosition;
                    posY.y = BMApplicationData.Lerp(posY.y, 0, Time.deltaTime * 200f);
                    ingredientPanel.anchoredPosition = posY;
                }
                else if (BMUserCareer.newUnlockList.Count > 1)
                {
                    Vector2 posY = ingredientPanel.anchoredPosition;
                    posY.y = BMApplicationData.Lerp(posY.y, 100, Time.deltaTime * 200f);
                    ingredientPanel.anchoredPosition = posY;
                    if (Mathf.Approximately(posY.y, 100))
                    {
                        ingredientTime = 0;
                    }
                }
            }
        }

        void AddMoney()
        {
            // isMoneyAdd turns every call after the first into a no-op, so the run is credited and
            // saved once.
            if (!isMoneyAdd)
            {
                UserCareer.Instance.AddMoney(gameplayMoney);
                UserCareer.Instance.Save();
                isMoneyAdd = true;
            }
        }
        void NextLevel()
        {
            // BMUserCareer.currentLevel is advanced by one only while it equals currentLevel + 1,
            // the form BMSelectLevelScreen writes for a zero-based index. The next level must also
            // be under maxLevel and available.
            if (currentLevel + 1 < BMUserCareer.maxLevel && currentLevel + 1 == BMUserCareer.currentLevel)
            {
                if (BMUserCareer.levelInfo[currentLevel + 1].available)
                {
                    BMUserCareer.currentLevel++;
                   
                }
            }
        }
        public void Play()
        {
            // Money is credited before leaving in case the timed sequence has not done it yet.
            AddMoney();
            BMSoundManager.PlaySound("menu1");
            NextLevel();
            
            UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.LevelInfo);
        }
        public void Restart()
        {
            AddMoney();
            BMSoundManager.PlaySound("menu1");
            UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.LevelInfo);
        }
        public void Home()
        {
            AddMoney();
            BMSoundManager.PlaySound("menu1");
            UnityEngine.SceneManagement.SceneManager.LoadScene(BMScenesList.MainMenu);
        }
    }
}
