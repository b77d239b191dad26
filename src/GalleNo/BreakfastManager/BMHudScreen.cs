/*
 * Drives the in-level HUD. Each frame it eases the displayed money toward the gameplay money,
 * fills the score bar and shows or hides stars as the displayed money crosses each threshold. It
 * also drains a clock that shifts from green to red, and in the last ten seconds it pulses the
 * clock, plays a countdown and then an alarm once. Start reads the level's star thresholds and
 * time, and the third threshold is treated as a full score bar. Escape, back and the app going to
 * the background all call Pause, which hands control to pauseScreen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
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

		public GameObject[] stars = new GameObject[3];
		public GameObject[] starsEmpty = new GameObject[3];
		private bool[] visibleStars = new bool[3];
		private float visibleMoney;
		private int currentLevel;
		private int maxMoney;
		private float maxTime;
		private RectTransform levelTime;
		private static Color timeStart = new Color(0.11f, 0.8f, 0.31f, 1f);
		private static Color timeEnd = new Color(0.97f, 0.055f, 0.055f, 1f);
		private AudioSource countdownAudio = null;
		private AudioSource clockAlarmAudio = null;
		private bool clockAlarm = true;

		private void Awake()
		{
			for (var i = 0; i < 3; i++)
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
			moneyText.text = "0";
			customerText.text = "0";
			progressScore.fillAmount = 0;
			progressTime.fillAmount = 1;

			currentLevel = BMUserCareer.GetCurrentLevelID();
			maxMoney = BMUserCareer.levelInfo[currentLevel].starsScore[2];
			maxTime = BMUserCareer.levelInfo[currentLevel].time;

			var levelInfo =  BMUserCareer.levelInfo[currentLevel];
			var kOne = 108f;
			// Star markers are placed at their threshold's share of the third threshold, mapped to
			// ±108 around the bar's centre. Example: thresholds 100, 200 and 400 give (25 - 50) *
			// 108 / 50 = -54 for the first marker and 0 for the second.
			var pointerOne = (levelInfo.starsScore[0] * 100f / levelInfo.starsScore[2] - 50f) * kOne / 50f;
			var pointerTwo = (levelInfo.starsScore[1] * 100f / levelInfo.starsScore[2] - 50f) * kOne / 50f;

			var temp = starsEmpty[0].GetComponent<RectTransform>();
			temp.anchoredPosition = new Vector2(pointerOne, temp.anchoredPosition.y);
			temp = stars[0].GetComponent<RectTransform>();
			temp.anchoredPosition = new Vector2(pointerOne, temp.anchoredPosition.y);
			temp = starsEmpty[1].GetComponent<RectTransform>();
			temp.anchoredPosition = new Vector2(pointerTwo, temp.anchoredPosition.y);
			temp = stars[1].GetComponent<RectTransform>();
			temp.anchoredPosition = new Vector2(pointerTwo, temp.anchoredPosition.y);

			timePointer.rotation = Quaternion.AngleAxis(0, Vector3.forward);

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
			// The money sound plays while the displayed amount is catching up and stops once it
			// matches.
			if (visibleMoney != BMGameplayManager.GetMoney() && moneySound != null && !moneySound.isPlaying)
				moneySound.Play();
			else if (visibleMoney == BMGameplayManager.GetMoney() && moneySound != null && moneySound.isPlaying)
				moneySound.Stop();

			// The blend speed is at least 100 and grows with the gap, so large jumps still catch
			// up quickly.
			var progress = 100f;
			var delta = Mathf.Abs(visibleMoney - BMGameplayManager.GetMoney());
			if (delta > progress)
				progress = delta;
			visibleMoney = BMApplicationData.Lerp(visibleMoney, BMGameplayManager.GetMoney(), Time.deltaTime * progress * 1.0f);
			// The truncated displayed value drives both the text and the star checks, so stars
			// follow the animation rather than the real money.
			var startValue = (int)visibleMoney;
			moneyText.text = string.Empty + startValue;
			customerText.text = string.Empty + BMGameplayManager.GetRemainderCustomers();

			var scoreValue = visibleMoney / maxMoney;
			scoreValue = scoreValue > 1 ? 1 : (scoreValue < 0 ? 0 : scoreValue);
			progressScore.fillAmount = scoreValue;
			for(var i = 0; i < 3; i++)
			{
				if (!visibleStars[i] && startValue >= BMUserCareer.levelInfo[currentLevel].starsScore[i])
				{
					visibleStars[i] = true;
					stars[i].SetActive(true);
				}
				else if (visibleStars[i] && startValue < BMUserCareer.levelInfo[currentLevel].starsScore[i]) 
				{
					visibleStars[i] = false;
					stars[i].SetActive(false);
				}
			}



			// Gives 1 at the start and 0 when time runs out, clamped to that range. Example: 30 of
			// 120 seconds used gives 0.75.
			var timeValue = 1f - (BMGameplayManager.GetLevelTime() / maxTime);
			timeValue = timeValue > 1 ? 1 : (timeValue < 0 ? 0 : timeValue);
			progressTime.fillAmount = timeValue;
			if (timeValue >= 0 && timeValue <= 1)
			{
				timePointer.rotation = Quaternion.AngleAxis(timeValue * 360, Vector3.forward);
				var color = progressTime.color;
				// Each colour channel moves linearly from timeEnd at 0 to timeStart at 1. Example:
				// at 0.5 red is 0.97 + (0.11 - 0.97) * 0.5 = 0.54.
				color.r = timeEnd.r + (timeStart.r - timeEnd.r) * timeValue;
				color.g = timeEnd.g + (timeStart.g - timeEnd.g) * timeValue;
				color.b = timeEnd.b + (timeStart.b - timeEnd.b) * timeValue;
				color.a = timeEnd.a + (timeStart.a - timeEnd.a) * timeValue;
				progressTime.color = color;
			}

			// The warning uses GetLevelMaxTime rather than the maxTime read from levelInfo.
			if (BMGameplayManager.GetLevelTime() + 10f >= BMGameplayManager.GetLevelMaxTime())
			{
				// The scale swings between 1 and 1.25 once per second, and only while customers
				// remain.
				var scale = 1f + (1f + Mathf.Sin(Time.time * 3.1415f * 2)) / 2f * 0.25f;
				if (BMGameplayManager.GetRemainderCustomers() > 0)
					levelTime.localScale = new Vector3(scale, scale, 1f);
				else
					levelTime.localScale = new Vector3(1f, 1f, 1f);

				if (countdownAudio != null && !countdownAudio.isPlaying)
					countdownAudio.Play();

				if(BMGameplayManager.GetLevelTime() >= BMGameplayManager.GetLevelMaxTime())
				{
					if (countdownAudio != null)
						countdownAudio.Stop();

					// clockAlarm is cleared after the first play, so the alarm sounds once per HUD
					// start.
					if (clockAlarmAudio != null && !clockAlarmAudio.isPlaying && clockAlarm)
					{
						clockAlarmAudio.Play();
						clockAlarm = false;
					}
				}
			}

			if (Input.GetKeyDown(KeyCode.Escape))
			{
				BMSoundManager.PlaySound("menu1");
				Back();
			}
		}

		private void OnApplicationPause(bool status)
		{
			// The game pauses only when the app goes to the background while this HUD is the
			// current screen.
			if (status && CurrentScreen != null && CurrentScreen.Equals(this))
				Pause();
		}

		public override void onBack()
		{
			base.onBack();
			Pause();
		}

		public void Pause()
		{
			BMSoundManager.PlaySound("menu1");
			BMGameplayManager.pause = true;
			// The parent link lets the pause screen return to this HUD, which stays disabled until
			// then.
			pauseScreen.ParentScreen = this;
			DisableScreen();
			pauseScreen.ShowScreen();
			pauseScreen.EnableScreen();
			UIScreen.CurrentScreen = pauseScreen;

		}

	}
}
