/*
 * In-game HUD that mirrors PMGameplayManager each frame: the money counter rolls toward the real
 * money, the score bar and star icons follow the rolled value, and the time bar, clock pointer and
 * colour follow the elapsed level time. Start reads the current level's star thresholds and time
 * limit from PMUserCareer and places the first two star markers along the score bar. Near the end
 * of the level it pulses the timer and plays the countdown and alarm sounds. Escape, back and the
 * app being sent to the background all go to Pause, which hands control to pauseScreen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.PizzaManager
{
    public class PMHudScreen : UIScreen
    {
        public UIScreen pauseScreen;

        public Text moneyText;
        public Text customerText;
        public Image progressScore;
        public Image progressTime;
        public RectTransform timePointer;

        /// <summary>
        /// Indices 0 to 2 match the level's three star thresholds in starsScore.
        /// </summary>
        public GameObject[] stars = new GameObject[3];
        public GameObject[] starsEmpty = new GameObject[3];

        public AudioSource moneySound;

        public PMCustomerManager CustomerManager;

        /// <summary>
        /// Money currently shown, eased toward the real money; the score bar and stars use this
        /// value, so they change as the counter rolls.
        /// </summary>
        private float visibleMoney = 0;
        /// <summary>
        /// Records which filled stars are shown so SetActive is called only on a change.
        /// </summary>
        private bool[] visibleStars = new bool[3];

        private int currentLevel;
        private int maxMoney;
        private float maxTime;

        private RectTransform levelTime;

        private AudioSource countdownAudio;
        private AudioSource clockAlarmAudio;

        /// <summary>
        /// Lets the alarm start only once; cleared when it starts and set again in Start.
        /// </summary>
        private bool clockAlarm = true;

        /// <summary>
        /// Time bar colour with all time left (green) and with none left (red).
        /// </summary>
        private static Color timeStart = new Color(0.11f, 0.8f, 0.31f, 1);
        private static Color timeEnd = new Color(0.97f, 0.055f, 0.055f, 1);

        private void Awake()
        {
            for (int i = 0; i < 3; i++)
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

            visibleMoney = 0;
            moneyText.text = "" + 0;
            customerText.text = "" + 0;
            progressScore.fillAmount = 0;
            progressTime.fillAmount = 1;

            currentLevel = PMUserCareer.GetCurrentLevelID();
            // The third star's score is the goal for a full score bar.
            maxMoney = PMUserCareer.levelInfo[currentLevel].starsScore[2];
            maxTime = PMUserCareer.levelInfo[currentLevel].time;

            PMLevelInfo levelInfo = PMUserCareer.levelInfo[currentLevel];

            // Markers are placed by their percentage of the third star's score, mapped to x from
            // -108 to 108 with 50% at 0; e.g. thresholds 300, 600 and 1000 give 30% at -43.2 and
            // 60% at 21.6. The third star's markers are not moved.
            float length = 108.0f;
            float star1 = ((float)levelInfo.starsScore[0] * 100) / ((float)levelInfo.starsScore[2]);
            float star2 = ((float)levelInfo.starsScore[1] * 100) / ((float)levelInfo.starsScore[2]);

            star1 = ((star1 - 50.0f) * length) / 50.0f;
            star2 = ((star2 - 50.0f) * length) / 50.0f;

            RectTransform rt = starsEmpty[0].GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(star1, rt.anchoredPosition.y);
            rt = stars[0].GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(star1, rt.anchoredPosition.y);

            rt = starsEmpty[1].GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(star2, rt.anchoredPosition.y);
            rt = stars[1].GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(star2, rt.anchoredPosition.y);

            timePointer.rotation = Quaternion.AngleAxis(0.0f, Vector3.forward);

            countdownAudio = PMSoundManager.GetSound("countdown");
            clockAlarmAudio = PMSoundManager.GetSound("clock_alarm");

            clockAlarm = true;
        }

        public void CallNextCustomer()
        {
            CustomerManager.CallNextCustomer();
        }

        private void Update()
        {
            // The coin sound plays while the counter is still rolling and stops once it matches
            // the real money.
            if (visibleMoney != PMGameplayManager.GetMoney() && moneySound != null)
            {
                if (!moneySound.isPlaying)
                {
                    moneySound.Play();
                }
            }
            else if (visibleMoney == PMGameplayManager.GetMoney() && moneySound != null)
            {
                if (moneySound.isPlaying)
                {
                    moneySound.Stop();
                }
            }

            // The blend rate is at least 100 and grows with the gap; e.g. a gap of 500 uses
            // Time.deltaTime * 500, so large jumps are caught up quickly.
            float moneyV = 100.0f;
            float dif = Mathf.Abs(visibleMoney - (float)PMGameplayManager.GetMoney());
            if (dif > moneyV)
            {
                moneyV = dif;
            }

            visibleMoney = PMApplicationData.Lerp(visibleMoney, PMGameplayManager.GetMoney(), Time.deltaTime * moneyV * 1.0f);

            int money = (int)visibleMoney;
            moneyText.text = "" + money;

            customerText.text = "" + PMGameplayManager.GetRemainderCustomers();

            // Clamped to 0..1, e.g. 1500 shown against a goal of 1000 fills the bar.
            float progress = visibleMoney / maxMoney;
            progress = progress > 1 ? 1 : progress < 0 ? 0 : progress;

            progressScore.fillAmount = progress;

            for (int i = 0; i < 3; i++)
            {
                // Stars switch on as the shown money reaches each threshold and off again if it
                // falls back below.
                if (!visibleStars[i] && money >= PMUserCareer.levelInfo[currentLevel].starsScore[i])
                {
                    visibleStars[i] = true;
                    stars[i].SetActive(true);
                }
                else if (visibleStars[i] && money < PMUserCareer.levelInfo[currentLevel].starsScore[i])
                {
                    visibleStars[i] = false;
                    stars[i].SetActive(false);
                }
            }

            // Fraction of time left, clamped to 0..1: e.g. 45 of 60 seconds used gives 0.25.
            float progressTimeValue = 1 - PMGameplayManager.GetLevelTime() / maxTime;
            progressTimeValue = progressTimeValue > 1 ? 1 : progressTimeValue < 0 ? 0 : progressTimeValue;

            progressTime.fillAmount = progressTimeValue;

            // The pointer angle is the fraction times 360 degrees, and each colour channel blends
            // from timeEnd at 0 to timeStart at 1; e.g. 0.5 gives red 0.97 + (0.11 - 0.97) * 0.5 =
            // 0.54.
            if (progressTimeValue >= 0 && progressTimeValue <= 1)
            {
                timePointer.rotation = Quaternion.AngleAxis(progressTimeValue * 360.0f, Vector3.forward);

                Color col = progressTime.color;

                col.r = timeEnd.r + (timeStart.r - timeEnd.r) * progressTimeValue;
                col.g = timeEnd.g + (timeStart.g - timeEnd.g) * progressTimeValue;
                col.b = timeEnd.b + (timeStart.b - timeEnd.b) * progressTimeValue;
                col.a = timeEnd.a + (timeStart.a - timeEnd.a) * progressTimeValue;

                progressTime.color = col;
            }

            // Last ten seconds, measured against PMGameplayManager's own maximum time.
            if (PMGameplayManager.GetLevelTime() + 10.0f >= PMGameplayManager.GetLevelMaxTime())
            {
                // Scale pulses between 1.0 and 1.25 once per second, since (1 + sin) / 2 runs from
                // 0 to 1 and the sine completes one cycle per second.
                float scale = 1.0f + (1.0f + Mathf.Sin(Time.time * 3.1415f * 2.0f)) / 2.0f * 0.25f;

                // The pulse stops once no customers remain.
                if (PMGameplayManager.GetRemainderCustomers() > 0)
                {
                    levelTime.localScale = new Vector3(scale, scale, 1.0f);
                }
                else
                {
                    levelTime.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                }

                if (countdownAudio != null)
                {
                    if (!countdownAudio.isPlaying)
                    {
                        countdownAudio.Play();
                    }
                }
                // At time-up the countdown stops and the alarm starts once, guarded by clockAlarm.
                if (PMGameplayManager.GetLevelTime() >= PMGameplayManager.GetLevelMaxTime())
                {
                    if (countdownAudio != null)
                    {
                        countdownAudio.Stop();
                    }
                    if (clockAlarmAudio != null)
                    {
                        if (!clockAlarmAudio.isPlaying && clockAlarm)
                        {
                            clockAlarmAudio.Play();
                            clockAlarm = false;
                        }
                    }
                }
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                PMSoundManager.PlaySound("menu1");
                UIScreen.Back();
            }
        }

        private void OnApplicationPause(bool status)
        {
            // Pauses only when the app goes to the background while this HUD is the current
            // screen, not on resume or while another screen is current.
            if (status && UIScreen.CurrentScreen != null && UIScreen.CurrentScreen.Equals(this))
            {
                Pause();
            }
        }

        public override void onBack()
        {
            base.onBack();
            // Back from the HUD opens the pause menu instead of leaving.
            Pause();
        }

        /// <summary>
        /// Sets the gameplay pause flag, disables this screen and shows, enables and makes current
        /// pauseScreen, with this HUD as its parent.
        /// </summary>
        public void Pause()
        {
            PMSoundManager.PlaySound("menu1");
            PMGameplayManager.pause = true;
            pauseScreen.ParentScreen = this;
            DisableScreen();
            pauseScreen.ShowScreen();
            pauseScreen.EnableScreen();
            CurrentScreen = pauseScreen;
        }
    }
}
