/*
 * Gameplay HUD that mirrors GameplayManager state every frame. A displayed money value counts
 * toward the real amount and drives the score bar, the money sound and the star icons, so each
 * star appears as the counter passes its threshold. The time ring shows the fraction of the level
 * left, rotates a pointer and fades from green to red. In the last ten seconds it pulses and plays
 * the countdown, and when time runs out it plays the alarm once. App pause and back both call
 * Pause, which hands control to the pause screen.
 */
namespace GalleNo.SaladManager {
    using UnityEngine;
    using UnityEngine.UI;

    public class BMHudScreen : UIScreen {
        public GameObject[] stars = new GameObject[3];
        public GameObject[] starsEmpty = new GameObject[3];

        public UIScreen pauseScreen;

        public Text moneyText;
        public Text customerText;
        public Image progressScore;
        public Image progressTime;
        public RectTransform timePointer;

        public AudioSource moneySound;

        private float visibleMoney;
        private int maxMoney;
        private float maxTime;

        private RectTransform levelTime;
        private AudioSource countdownAudio;
        private AudioSource clockAlarmAudio;

        /// <summary>
        /// Tracks which filled stars are on, so each is toggled only when its threshold is crossed.
        /// </summary>
        private bool[] visibleStars = new bool[3];
        private LevelDescriptor m_CurrentLevel;

        /// <summary>
        /// One-shot guard so the alarm plays once per level; reset in Start.
        /// </summary>
        private bool clockAlarm = true;
        private static Color timeStart = new Color(0.11f, 0.8f, 0.31f, 1);
        private static Color timeEnd = new Color(0.97f, 0.055f, 0.055f, 1);

        private void Awake() {
            for (var i = 0; i < 3; i++)
            {
                visibleStars[i] = false;
                stars[i].SetActive(false);
            }
        }

        public override void Start() {
            base.Start();
            CurrentScreen = this;
            levelTime = progressTime.gameObject.GetComponent<RectTransform>();

            visibleMoney = 0;
            moneyText.text = "0";
            customerText.text = "0";
            progressScore.fillAmount = 0;
            progressTime.fillAmount = 1;
            m_CurrentLevel = LevelManager.Instance.CurrentLevel;
            // The third star's score fills the whole bar.
            maxMoney = m_CurrentLevel.StarScoreValue3;
            maxTime = m_CurrentLevel.LevelTime;

            float size = 108;
            // Star markers sit at their score's percentage of the third-star score, mapped onto
            // -108..108 around the bar's center: a 300 threshold with 1000 for three stars gives
            // 30%, so x = (30 - 50) * 108 / 50 = -43.2.
            float pos1 = m_CurrentLevel.StarScoreValue1 * 100f / m_CurrentLevel.StarScoreValue3;
            float pos2 = m_CurrentLevel.StarScoreValue2 * 100f / m_CurrentLevel.StarScoreValue3;

            pos1 = (pos1 - 50) * size / 50;
            pos2 = (pos2 - 50) * size / 50;

            // Only the first two stars are moved; the third keeps its scene position.
            RectTransform rt;
            rt = starsEmpty[0].GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(pos1, rt.anchoredPosition.y);
            rt = stars[0].GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(pos1, rt.anchoredPosition.y);
            rt = starsEmpty[1].GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(pos2, rt.anchoredPosition.y);
            rt = stars[1].GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(pos2, rt.anchoredPosition.y);

            timePointer.rotation = Quaternion.AngleAxis(0, Vector3.forward);

            countdownAudio = BMSoundManager.GetSound("countdown");
            clockAlarmAudio = BMSoundManager.GetSound("clock_alarm");

            clockAlarm = true;
        }

        public void CallNextCustomer() {
            // Clears the tutorial's executing flag before forcing the next customer.
            TutorialsList.CallCustomerButtonTutorial.IsExecuting = false;
            CustomerManager.Instance.ForceCallCustomer();
        }

        public void DEBUG_SpeedUpSingleCustomer()
        {
            CustomerManager.Instance.DEBUG_SpeedUpSingleCustomer();
        }

        private void Update() {
            UpdateMoneyText();
            UpdateCustomerText();
            UpdateScoreTime();

            if (Input.GetKeyDown(KeyCode.Escape)) {
                BMSoundManager.PlaySound("menu1");
                UIScreen.Back();
            }
        }

        private void UpdateMoneyText()
        {
            // The money sound plays while the displayed value is still catching up and stops once
            // it matches.
            if (visibleMoney != GameplayManager.Instance.GetMoney()
                && moneySound != null
                && !moneySound.isPlaying)
            {
                moneySound.Play();
            }
            else if (visibleMoney == GameplayManager.Instance.GetMoney()
               && moneySound != null
               && moneySound.isPlaying)
            {
                moneySound.Stop();
            }

            // The step is deltaTime times the larger of 100 and the remaining gap, so bigger jumps
            // count faster: a gap of 500 gives a step of 500 * deltaTime.
            float velocity = 100;
            float abs = Mathf.Abs(visibleMoney - GameplayManager.Instance.GetMoney());
            if (abs > velocity)
            {
                velocity = abs;
            }

            visibleMoney = MathExtensions.InterpolateTowards(visibleMoney, GameplayManager.Instance.GetMoney(), Time.deltaTime * velocity * 1);
            // Truncated toward zero for display.
            var dispVisibleMoney = (int)visibleMoney;
            moneyText.text = string.Empty + dispVisibleMoney;
        }

        private void UpdateCustomerText()
        {
            customerText.text = string.Empty + GameplayManager.Instance.GetCustomersRemain();
        }

        private void UpdateScoreTime()
        {
            // Fill is the displayed money over the three-star score, clamped to 0..1.
            float value = visibleMoney / maxMoney;
            value = value > 1 ? 1 : value < 0 ? 0 : value;
            progressScore.fillAmount = value;
            for (int i = 0; i < 3; i++)
            {
                // Compares the displayed money, not the real amount, and hides a star again if the
                // value drops below its threshold.
                if (!visibleStars[i]
                    && (int)visibleMoney >= m_CurrentLevel.GetScoreForStar(i))
                {
                    visibleStars[i] = true;
                    stars[i].SetActive(true);
                }
                else if (visibleStars[i] 
                        && (int)visibleMoney < m_CurrentLevel.GetScoreForStar(i))
                {
                    visibleStars[i] = false;
                    stars[i].SetActive(false);
                }

            }

            // Fraction of time left: 1 at the start and 0 when time is up.
            value = 1 - GameplayManager.Instance.GetLevelTime() / maxTime;
            value = value > 1 ? 1 : value < 0 ? 0 : value;
            progressTime.fillAmount = value;

            if (value >= 0 && value <= 1) {
                timePointer.rotation = Quaternion.AngleAxis(value * 360, Vector3.forward);

                Color color = progressTime.color;
                // Blends from the end color at 0 to the start color at 1: at 0.5, red is 0.97 +
                // (0.11 - 0.97) * 0.5 = 0.54.
                color.r = timeEnd.r + (timeStart.r - timeEnd.r) * value;
                color.g = timeEnd.g + (timeStart.g - timeEnd.g) * value;
                color.b = timeEnd.b + (timeStart.b - timeEnd.b) * value;
                color.a = timeEnd.a + (timeStart.a - timeEnd.a) * value;
                progressTime.color = color;
            }

            var m_maxLevelTime = GameplayManager.Instance.GetMaxLevelTime();
            // True for the final ten seconds before GetMaxLevelTime and after.
            if (GameplayManager.Instance.GetLevelTime() + 10f >= m_maxLevelTime)
            {
                // The scale swings between 1 and 1.25 once per second.
                float timeValue = 1 + (1 + Mathf.Sin(Time.time * 3.1415f * 2)) / 2 * 0.25f;
                if (GameplayManager.Instance.GetCustomersRemain() > 0) {
                    // Pulses only while customers remain; otherwise the ring stays at normal size.
                    levelTime.localScale = new Vector3(timeValue, timeValue, 1);
                } else {
                    levelTime.localScale = new Vector3(1, 1, 1);
                }

                if (countdownAudio != null && !countdownAudio.isPlaying) {
                    countdownAudio.Play();
                }

                // When time is out, the countdown stops and clockAlarm lets the alarm start only
                // once.
                if (GameplayManager.Instance.GetLevelTime() >= m_maxLevelTime)
                {
                    if (countdownAudio != null)
                    {
                        countdownAudio.Stop();
                    }

                    if (clockAlarmAudio != null && !clockAlarmAudio.isPlaying && clockAlarm)
                    {
                        clockAlarmAudio.Play();
                        clockAlarm = false;
                    }
                }
            }
        }

        private void OnApplicationPause(bool status) {
            // status is true when the app is paused; the pause screen opens only if the HUD is the
            // current screen.
            if (status && CurrentScreen != null) {
                if (CurrentScreen.Equals(this)) {
                    Pause();
                }
            }
        }

        public override void onBack() {
            base.onBack();
            Pause();
        }

        public void Pause() {
            BMSoundManager.PlaySound("menu1");
            GameplayManager.Instance.IsPause = true;
            // Records the HUD as parent so the pause screen can return to it.
            pauseScreen.ParentScreen = this;
            DisableScreen();
            pauseScreen.ShowScreen();
            pauseScreen.EnableScreen();
            CurrentScreen = pauseScreen;
        }
    }
}
