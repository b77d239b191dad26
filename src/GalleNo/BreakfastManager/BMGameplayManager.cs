/*
 * Runs one level of play: it counts elapsed time while customers remain, and ends the level once
 * all are served or the time limit is reached. At the end it plays fireworks, collects leftover
 * money and loads the score scene. Money, tips, customer counts and times are static, so other
 * classes change them through static methods, and Awake zeroes them on each scene load. Start
 * reads the time limit and star scores from the current level's info in BMUserCareer, and Update
 * relies on both.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalleNo.BreakfastManager
{
	public class BMGameplayManager : MonoBehaviour
	{
		static BMGameplayManager instance = null;
		public static bool pause = false;
		public static bool endLevel = false;

		private static float money;
		private static float tipMoney;
		private static int customers;
		private static int customersComplete;
		private static float levelTime;
		private static float maxTime;

		public BMCustomerManager customerManager;

		public GameObject fireworks;
		private GameObject[] fireworksList;
		private float fireworksDelay;

		private float exitDelay;

		private bool clearMoney;
		private BMLevelInfo levelInfo;

		public GameObject adsPanel;
		public bool canShowAd;

		void Awake() 
		{
			money = 0;
			tipMoney = 0;
			customers = 0;
			customersComplete = 0;
			levelTime = 0.0f;

			exitDelay = 0.0f;

			if(fireworks != null) {
				fireworks.SetActive(false);
			}

			endLevel = false;
		}

		// Use this for initialization
		void Start () 
		{
			instance = this;
			BMSoundManager.StopMusic();
			BMSoundManager.PlayMusic("gameplay_01");

			levelInfo = BMUserCareer.levelInfo[BMUserCareer.GetCurrentLevelID()];

			maxTime = levelInfo.time;

			if(fireworks != null) {
				int count = fireworks.transform.childCount;

				fireworksList = new GameObject[count];
				for(int i = 0; i < count; i++)
				{
					fireworksList[i] = fireworks.transform.GetChild(i).gameObject;
					fireworksList[i].SetActive(false);
				}
			}

			canShowAd = true;
		}
		
		// Update is called once per frame
		void Update () 
		{
			if(pause || BMTutorial.isTutorial) {
				return;
			}

			// The clock runs only while customers are outstanding. Awake sets both counts to zero,
			// so the end branch below is taken until SetCustomers sets a positive total.
			if(customersComplete < customers) {
				levelTime += Time.deltaTime;
			} else {
				if(BMSoundManager.GetSound("countdown") != null) {
					BMSoundManager.StopSound("countdown");
				}
			}
			// exitDelay times the ending: fireworks at 2 seconds if money reaches the first star
			// score, leftover money collected at 4 seconds, and the scene change at 5.
			if(customersComplete >= customers || levelTime >= maxTime) {
				endLevel = true;
				exitDelay += Time.deltaTime;

				if(fireworks != null) {
					if(money >= levelInfo.starsScore[0] && exitDelay >= 2.0f && !fireworks.activeSelf) {
						fireworks.SetActive(true);
					}
				}
				
				if(!clearMoney && exitDelay >= 4.0f) {
					clearMoney = true;

					bool isMoney = false;
					for(int i = 0; i < customerManager.moneyPlace.Length; i++) {
						if(customerManager.moneyPlace[i].GetContainer() != null) {
							isMoney = true;
							customerManager.moneyPlace[i].OnMouseDown();	
						}
					}

					// Collecting money restarts the timer, so the score scene loads 5 seconds
					// after collection instead of 1 second later.
					if(isMoney) {
						exitDelay = 0.0f;
					}
				} else if(clearMoney && exitDelay >= 5.0f) {
					exitDelay = 0.0f;
					SceneManager.LoadScene(BMScenesList.Score, LoadSceneMode.Single);
				}
			}

			if(fireworks != null && fireworks.activeSelf) {
				fireworksDelay -= Time.deltaTime;
				if(fireworksDelay <= 0.0f) {
					// Every 0.2 to 0.5 seconds the next inactive child is switched on.
					// fireworksDelay starts at 0, so the first child fires on the first frame.
					fireworksDelay = Random.Range(0.2f, 0.5f);
					for(int i = 0; i < fireworksList.Length; i++) {	
						if(!fireworksList[i].activeSelf) {
							fireworksList[i].SetActive(true);
							break;
						}
					}
				}
			}

		}

		private void ShowAdPanel()
		{
		}

		public static void AddMoney(float money)
		{
			BMGameplayManager.money += money;
			// Negative amounts act as penalties, but the total never drops below zero.
			if(BMGameplayManager.money < 0.0f) {
				BMGameplayManager.money = 0.0f;
			}
		}

		public static void AddTipMoney(float tip)
		{
			tipMoney += tip;
			if(tipMoney < 0.0f) {
				tipMoney = 0.0f;
			}
		}

		public static void SetCustomers(int value)
		{
			customers = value;
			customersComplete = 0;
		}

		public static void AddCompleteCustomer()
		{
			customersComplete++;
		}

		public static float GetMoney()
		{
			return money;
		}

		public static float GetTip()
		{
			return tipMoney;
		}

		public void Reset()
		{
			SceneManager.LoadScene(BMScenesList.Gameplay, LoadSceneMode.Single);
		}

		public static int GetRemainderCustomers()
		{
			int count = customers - customersComplete;

			return count > 0 ? count : 0;
		}

		public static int GetCustomers()
		{
			return customers;
		}

		public static float GetLevelTime()
		{
			return levelTime;
		}

		public static float GetLevelMaxTime()
		{
			return maxTime;
		}

		public static float GetTimeProgress()
		{
			// Fraction of the limit used, e.g. 30 of 120 seconds gives 0.25.
			return levelTime / maxTime;
		}

		public static BMGameplayManager GetInstance()
		{
			return instance;
		}

		public static void AddTime(int time)
		{
			// Subtracting from elapsed time grants extra time, e.g. 50 elapsed and AddTime(10)
			// leaves 40. The result is not clamped at zero.
			levelTime -= time;
		}

	}

}
