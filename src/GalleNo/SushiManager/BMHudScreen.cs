/*
 * Runs the in-level HUD, which polls BMGameplayManager each frame for money, remaining customers
 * and elapsed time. Displayed money counts toward the real amount and drives the score bar and
 * three star icons. Their thresholds come from the level's starsScore, and the third threshold
 * fills the bar. The time bar empties and turns from green to red. In the last ten seconds it
 * pulses and a countdown plays, and the alarm plays once when time runs out. Back, Escape and
 * application pause all open the pause screen.
 */
namespace GalleNo.SushiManager
{
	using UnityEngine;
	using UnityEngine.UI;
	
	public class BMHudScreen : UIScreen
	{
		
		public UIScreen pauseScreen;
		public Text moneyText;
		public Text customerText;
		public Image progressScore;
		public Image progressTime;
		public RectTransform timePointer;
		
		public AudioSource moneySound;
		
		public BMCustomerManager CustomerManager;
		
		private float visibleMoney;
		private int currentLevel;
		private int maxMoney;
		
		private float maxTime;
		private RectTransform levelTime;

		private AudioSource countdownAudio;
		private AudioSource clockAlarmAudio;

		private bool clockAlarm = true;
		
		private static Color timeStart = new Color(0.11f, 0.8f, 0.31f, 1);
		private static Color timeEnd = new Color(0.97f, 0.055f, 0.055f, 1);

		public GameObject[] stars = new GameObject[3];
		public GameObject[] starsEmpty = new GameObject[3];
		/// <summary>
		/// Tracks each star's shown state so that SetActive is only called when the state changes.
		/// </summary>
		private bool[] visibleStars = new bool[3];
		private void Awake()
		{
			for (int i = 0; i < 3; i++)
			{
				visibleStars[i] = false;
				stars[i].SetActive(false);
			}
		}
		
		// Use this for initialization
		public override void Start()
		{
			base.Start();
			UIScreen.CurrentScreen = this;

			levelTime = progressTime.gameObject.GetComponent<RectTransform>();

			visibleMoney = 0;
			moneyText.text = "0";
			customerText.text = "0";
			
			progressScore.fillAmount = 0;
			progressTime.fillAmount = 1;
			
			currentLevel = BMUserCareer.GetCurrentLevelID();
			// The third star threshold counts as a full score bar.
			maxMoney = BMUserCareer.levelInfo[currentLevel].starsScore[2];
			maxTime = BMUserCareer.levelInfo[currentLevel].time;

			BMLevelInfo info = BMUserCareer.levelInfo[currentLevel]; 
			float starWidth = 108;
			// Each star's position is its threshold as a percent of the third threshold, mapped so
			// that 50% sits at 0 and every 50% moves 108 units. For example, thresholds [300, 600,
			// 1000] give 30% → -43.2 and 60% → 21.6.
			float star1v = info.starsScore[0] * 100.0f/ info.starsScore[2];
			float star2v = info.starsScore[1] * 100.0f / info.starsScore[2];
			star1v = (star1v - 50) * starWidth / 50.0f;
			star2v = (star2v - 50) * starWidth / 50.0f;

			RectTransform star1 = starsEmpty[0].GetComponent<RectTransform>();
			star1.anchoredPosition = new Vector2(star1v, star1.anchoredPosition.y);
			star1 = stars[0].GetComponent<RectTransform>();
			star1.anchoredPosition = new Vector2(star1v, star1.anchoredPosition.y);

			star1 = starsEmpty[1].GetComponent<RectTransform>();
			star1.anchoredPosition = new Vector2(star2v, star1.anchoredPosition.y);
			star1 = stars[1].GetComponent<RectTransform>();
			star1.anchoredPosition = new Vector2(star2v, star1.anchoredPosition.y);

			timePointer.rotation = Quaternion.AngleAxis(0, Vector3.forward);

			countdownAudio = BMSoundManager.GetSound("countdown");
			clockAlarmAudio = BMSoundManager.GetSound("clock_alarm");
			
			clockAlarm = true;
		}

		public void CallNextCustomer()
		{
			CustomerManager.CallNextCustomer();
		}
		
		// Update is called once per frame
		void Update()
		{
			// The money sound plays while the displayed amount is still catching up, and stops
			// once it matches.
			if (visibleMoney != BMGameplayManager.GetMoney() && moneySound != null && !moneySound.isPlaying)
			{
				moneySound.Play();
			}
			else if (visibleMoney == BMGameplayManager.GetMoney() && moneySound != null && moneySound.isPlaying)
			{
				moneySound.Stop();
			}
			
			// The speed is at least 100 and grows with the gap, so large payouts close quickly.
			float speed = 100;
			float val = Mathf.Abs(visibleMoney - BMGameplayManager.GetMoney());
			if (val > speed) speed = val;
			
			visibleMoney = BMApplicationData.Lerp(visibleMoney, BMGameplayManager.GetMoney(), Time.deltaTime * speed * 1.0f);
			// The value is truncated for display and for the star checks.
			int tempMoney = (int)visibleMoney;
			moneyText.text = "" + tempMoney;
			customerText.text = "" + BMGameplayManager.GetRemainderCustomers();

			progressScore.fillAmount = visibleMoney / maxMoney;
			if (progressScore.fillAmount > 1f)
			{
				progressScore.fillAmount = 1f;
			} 
			else if (progressScore.fillAmount < 0f)
			{
				progressScore.fillAmount = 0f;
			}			
			
			for(int i = 0; i < 3; i++)
			{	
				// Stars are hidden again if the displayed money drops below a threshold.
				if (!visibleStars[i] && tempMoney >= BMUserCareer.levelInfo[currentLevel].starsScore[i])
				{
					visibleStars[i] = true;
					stars[i].SetActive(true);
				}
				else if (visibleStars[i] && tempMoney < BMUserCareer.levelInfo[currentLevel].starsScore[i])
				{
					visibleStars[i] = false;
					stars[i].SetActive(false);
				}
			}
			
			// The remaining-time fraction. For example, maxTime 120 with 30 elapsed gives 0.75.
			float progressTimeVal = 1 - BMGameplayManager.GetLevelTime() / maxTime;
			
			if (progressTimeVal > 1)
			{
				progressTimeVal = 1;
			}
			else if (progressTimeVal < 0)
			{
				progressTimeVal = 0;
			}
			
			progressTime.fillAmount = progressTimeVal;
			if (progressTimeVal >= 0 && progressTimeVal <= 1.0f)
			{
				// At 0.75 the pointer turns 270 degrees, and the red channel becomes 0.97 + (0.11
				// - 0.97) * 0.75 = 0.325.
				timePointer.rotation = Quaternion.AngleAxis(progressTimeVal * 360, Vector3.forward);
				Color col = progressTime.color;
				col.r = timeEnd.r + (timeStart.r - timeEnd.r) * progressTimeVal;
				col.g = timeEnd.g + (timeStart.g - timeEnd.g) * progressTimeVal;
				col.b = timeEnd.b + (timeStart.b - timeEnd.b) * progressTimeVal;
				col.a = timeEnd.a + (timeStart.a - timeEnd.a) * progressTimeVal;
				progressTime.color = col;
			}

			// The last ten seconds are measured against GetLevelMaxTime, not the cached maxTime.
			if (BMGameplayManager.GetLevelTime() + 10 >= BMGameplayManager.GetLevelMaxTime())
			{

				// The scale oscillates between 1 and 1.25 once per second. The pulse only runs
				// while customers remain.
				float animScale = 1f + (1f + Mathf.Sin(Time.time * 3.1415f * 2)) / 2 * 0.25f;
				if (BMGameplayManager.GetRemainderCustomers() > 0)
				{
					levelTime.localScale = new Vector3(animScale, animScale, 1);
				}
				else
				{
					levelTime.localScale = new Vector3(1, 1, 1);
				}

				if (countdownAudio != null && !countdownAudio.isPlaying)
				{
					countdownAudio.Play();
				}

				if (BMGameplayManager.GetLevelTime() >= BMGameplayManager.GetLevelMaxTime())
				{
					if (countdownAudio != null)
					{
						countdownAudio.Stop();
					}

					// The clockAlarm flag limits the alarm to once after each Start.
					if (clockAlarmAudio != null && ! clockAlarmAudio.isPlaying && clockAlarm)
					{
						clockAlarmAudio.Play();
						clockAlarm = false;
					}
				}
			}
						
			
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				BMSoundManager.PlaySound("menu1");
				UIScreen.Back();
			}
		}
		
		void OnApplicationPause(bool status)
		{
			if (status)
			{
				// Pauses only when the HUD is the current screen, so it does not stack a pause
				// over another screen.
				if (UIScreen.CurrentScreen != null && UIScreen.CurrentScreen.Equals(this))
				{
					Pause();
				}
			}
		}
		
		public override void onBack()
		{
			base.onBack();
			Pause();
		}
		
		/// <summary>
		/// Pause stops gameplay and animations, sets this HUD as the pause screen's parent, and
		/// disables the HUD before showing the pause screen.
		/// </summary>
		public void Pause()
		{
			BMSoundManager.PlaySound("menu1");
			BMGameplayManager.pause = true;
			BMGameplayManager.pauseAnims(true);
			
			pauseScreen.ParentScreen = this;
			DisableScreen();
			pauseScreen.ShowScreen();
			pauseScreen.EnableScreen();
			UIScreen.CurrentScreen = pauseScreen;
		}
	}
}
