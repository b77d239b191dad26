/*
 * Drives the in-level HUD: the money counter and score bar with star markers, the remaining
 * customers, and a round timer with a rotating pointer and a colour fade. Start reads the current
 * level's star scores and time and places the star markers. Update eases the displayed money
 * toward the gameplay value and derives the bars and stars from it and from the level time. Back,
 * Escape or the app being suspended opens the pause screen and makes it current.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BurgerManager
{
    public class BMHudScreen : UIScreen
    {
        public	UIScreen				pauseScreen;
        public	Text					moneyText;
        public	Text					customerText;
        public	Image					progressScore;
        public	Image					progressTime;
        public	RectTransform			timePointer;
        public	GameObject[]			stars = new GameObject[3];
        public	GameObject[]			starsEmpty = new GameObject[3];

        public	AudioSource				moneySound;
        public	BMCustomerManager		CustomerManager;
        
        /// <summary>
        /// Money as currently shown, trailing the gameplay money. The stars and the score bar
        /// follow this value, not the real one.
        /// </summary>
        private float				visibleMoney;
        private static Color			timeStart = new Color(0.11f, 0.8f, 0.31f);
        private static Color			timeEnd = new Color(0.97f, 0.055f, 0.055f);
        private int					currentLevel;
        /// <summary>
        /// The third star's score, which counts as a full score bar.
        /// </summary>
        private int					maxMoney;
        private float				maxTime;
        
        private bool[]				visibleStars = new bool[3];

        private RectTransform levelTime;
        private AudioSource countdownAudio;
        private AudioSource clockAlarmAudio;
        /// <summary>
        /// Lets the alarm play only once per level.
        /// </summary>
        private bool clockAlarm = true;

        private void Awake()
        {
            for (int i = 0; i < 3; ++i)
            {
                visibleStars[i] = false;
                stars[i].SetActive(false);
            }
        }

        public override void Start()
        {
            base.Start();

            CurrentScreen = this;
            
            levelTime = progressTime.gameObject.GetComponent<RectTransform>();
            visibleMoney = 0.0f;
            moneyText.text = "0";
            customerText.text = "0";
            progressScore.fillAmount = 0.0f;
            progressTime.fillAmount = 1.0f;
            currentLevel = BMUserCareer.GetCurrentLevelID();
            maxMoney = BMUserCareer.levelInfo[currentLevel].starsScore[2];
            maxTime = BMUserCareer.levelInfo[currentLevel].time;
            
            BMLevelInfo levelInfo = BMUserCareer.levelInfo[currentLevel];
            float width = 108.0f;
            // Star markers are placed by their share of the top score across a 108-wide span: 50%
            // sits at 0 and 100% at 108. Scores of 300, 600 and 1000 put the first two markers at
            // -43.2 and 21.6.
            float scoreStar0 = (levelInfo.starsScore[0] * 100.0f) / levelInfo.starsScore[2];
            float scoreStar1 = (levelInfo.starsScore[1] * 100.0f) / levelInfo.starsScore[2];
            scoreStar0 = (scoreStar0 - 50.0f) * width / 50.0f;
            scoreStar1 = (scoreStar1 - 50.0f) * width / 50.0f;
            
            // Only the first two stars are moved. The third keeps its layout position.
            RectTransform starEmptyTransform = starsEmpty[0].GetComponent<RectTransform>();
            starEmptyTransform.anchoredPosition = new Vector2(scoreStar0, starEmptyTransform.anchoredPosition.y);
            starEmptyTransform = stars[0].GetComponent<RectTransform>();
            starEmptyTransform.anchoredPosition = new Vector2(scoreStar0, starEmptyTransform.anchoredPosition.y);
            starEmptyTransform = starsEmpty[1].GetComponent<RectTransform>();
            starEmptyTransform.anchoredPosition = new Vector2(scoreStar1, starEmptyTransform.anchoredPosition.y);
            starEmptyTransform = stars[1].GetComponent<RectTransform>();
            starEmptyTransform.anchoredPosition = new Vector2(scoreStar1, starEmptyTransform.anchoredPosition.y);
            
            timePointer.rotation = Quaternion.AngleAxis(0.0f, Vector3.forward);

            countdownAudio = BMSoundManager.GetSound("countdown");
            clockAlarmAudio = BMSoundManager.GetSound("clock_alarm");

            clockAlarm = true;
        }

        public void CallNextCustomer()
        {
            CustomerManager.CallNextCustomer();
        }

        private void Update()
        {
            // The money sound plays while the shown value differs from the real one and stops once
            // they match.
            if (this.visibleMoney != BMGameplayManager.GetMoney() && moneySound != null && !moneySound.isPlaying)
            {
                moneySound.Play();
            }
            else
            if (this.visibleMoney == BMGameplayManager.GetMoney() && moneySound != null && moneySound.isPlaying)
            {
                moneySound.Stop();
            }

            // The easing rate is at least 100 and grows with the gap, so a gap of 500 uses 500
            // times frame time as the step.
            float fdt = 100.0f;
            float delta = Mathf.Abs(this.visibleMoney - BMGameplayManager.GetMoney());

            if (delta > fdt)
                fdt = delta;
            
            this.visibleMoney = BMApplicationData.Lerp(visibleMoney, BMGameplayManager.GetMoney(), Time.deltaTime * fdt * 1.0f);

            int intVisibleMoney = (int)this.visibleMoney;
            moneyText.text = "" + intVisibleMoney;
            customerText.text = "" + BMGameplayManager.GetRemainderCustomers();

            // money progress bar update
            float currentImageValue = this.visibleMoney / this.maxMoney;
            
            currentImageValue = currentImageValue > 1.0f ? 1.0f : currentImageValue < 0.0f ? 0.0f : currentImageValue;

            progressScore.fillAmount = currentImageValue;

            // set star
            for (int i = 0; i < 3; ++i)
            {
                // Stars appear and disappear as the shown integer money crosses each threshold, so
                // they follow the counter rather than the real money.
                if (visibleStars[i] == false && intVisibleMoney >= BMUserCareer.levelInfo[currentLevel].starsScore[i])
                {
                    visibleStars[i] = true;
                    stars[i].SetActive(true);
                }
                else
                        if (visibleStars[i] == true && intVisibleMoney < BMUserCareer.levelInfo[currentLevel].starsScore[i])
                {
                    visibleStars[i] = false;
                    stars[i].SetActive(false);
                }
            }

            // time progress bar update
            currentImageValue = 1.0f - (BMGameplayManager.GetLevelTime() / maxTime);
            // The bar is full at zero level time and empties as level time reaches maxTime. The
            // clamp keeps it between 0 and 1.
            currentImageValue = currentImageValue > 1.0f ? 1.0f : currentImageValue < 0.0f ? 0.0f : currentImageValue;

            progressTime.fillAmount = currentImageValue;

            if (currentImageValue >= 0.0f && currentImageValue <= 1.0f)
            {
                // The pointer makes one full turn over the bar's range.
                timePointer.rotation = Quaternion.AngleAxis(currentImageValue * 360, Vector3.forward);

                // color
                Color newColor = progressTime.color;
                // The colour blends from timeEnd at 0 to timeStart at 1. At 0.5, red is 0.97 +
                // (0.11 - 0.97) * 0.5 = 0.54.
                newColor.r = timeEnd.r + (timeStart.r - timeEnd.r) * currentImageValue;
                newColor.g = timeEnd.g + (timeStart.g - timeEnd.g) * currentImageValue;
                newColor.b = timeEnd.b + (timeStart.b - timeEnd.b) * currentImageValue;
                newColor.a = timeEnd.a + (timeStart.a - timeEnd.a) * currentImageValue;

                progressTime.color = newColor;
            }
            
            // animate level time
            if (BMGameplayManager.GetLevelTime() + 10 >= BMGameplayManager.GetLevelMaxTime())
            {
                // In the last 10 seconds the timer pulses between scale 1 and 1.25 once per
                // second, but only while customers remain.
                float scale = 1.0f + (1.0f + Mathf.Sin(Time.time * 3.1415f * 2.0f)) / 2 * 0.25f;

                if (BMGameplayManager.GetRemainderCustomers() > 0)
                {
                    levelTime.localScale = new Vector3(scale, scale, 1.0f);
                }
                else
                {
                    levelTime.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                }

                // The countdown sound is restarted whenever it stops during the last 10 seconds.
                if (countdownAudio != null && !countdownAudio.isPlaying)
                    countdownAudio.Play();
                
                // alarm
                if (BMGameplayManager.GetLevelTime() >= BMGameplayManager.GetLevelMaxTime())
                {
                    if (countdownAudio != null)
                        countdownAudio.Stop();
                    
                    // At or past the limit the countdown stops and the alarm plays once, guarded
                    // by clockAlarm.
                    if (clockAlarmAudio != null && !clockAlarmAudio.isPlaying && clockAlarm)
                    {
                        clockAlarmAudio.Play();
                        clockAlarm = false;
                    }
                }
            }

            // back button
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                BMSoundManager.PlaySound("menu1");
                Back();
            }
        }

        private void OnApplicationPause(bool status)
        {
            // Pauses only when the app is suspended while the HUD is the current screen, so an
            // already open pause screen is not reopened.
            if (status && CurrentScreen != null && CurrentScreen.Equals(this))
            {
                Pause();
            }
        }

        public override void onBack()
        {
            base.onBack();
            Pause();
        }
        

        /// <summary>
        /// Stops gameplay, disables the HUD, shows the pause screen with the HUD as its parent and
        /// makes the pause screen current.
        /// </summary>
        public void Pause()
        {
            BMSoundManager.PlaySound("menu1");
            BMGameplayManager.pause = true;
            pauseScreen.ParentScreen = this;
            DisableScreen();
            pauseScreen.ShowScreen();
            pauseScreen.EnableScreen();
            CurrentScreen = pauseScreen;
        }

    };
}
