/*
 * Runs one level's clock and end-of-level sequence, with the score counters kept in static fields
 * so that other objects can change them through the static methods without holding a reference.
 * Awake zeroes the counters, and Start reads the current level's time limit and star scores. Each
 * unpaused, non-tutorial frame advances the clock while customers remain. Once all are served or
 * time runs out, it sets endLevel, shows fireworks if the first star score is met, collects any
 * money left on the money places, and loads the Score scene. SetCustomers must be given a positive
 * count before the first such frame, or 0 >= 0 ends the level at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GalleNo.BurgerManager;

namespace GalleNo.BurgerManager
{
	public class BMGameplayManager : MonoBehaviour
	{
		public static bool endLevel = false;
		
		/// <summary>
		/// Static, so values survive scene loads; Awake resets them so each gameplay scene starts
		/// from zero.
		/// </summary>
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
		private float exitDelay = 0;
		private bool clearMoney = false;
		public static bool pause = false;
		
		private BMLevelInfo levelInfo;
		
		
		// Use this for initialization
		void Awake()
		{
			money = 0;
			tipMoney = 0;
			customers = 0;
			customersComplete = 0;
			levelTime = 0;
			exitDelay = 0;
			
			if (fireworks != null)
			{
				fireworks.SetActive(false);
			}
			
			endLevel = false;
		}
		
		void Start()
		{
			BMSoundManager.StopMusic();
			BMSoundManager.PlayMusic("gameplay_01");			
			
			levelInfo = BMUserCareer.levelInfo[BMUserCareer.GetCurrentLevelID()];
			maxTime = levelInfo.time;
			
			if (fireworks != null)
			{
				int count = fireworks.transform.childCount;
				fireworksList = new GameObject[count];
				for (int i=0; i < count; i++)
				{
					fireworksList[i] = fireworks.transform.GetChild(i).gameObject;
					fireworksList[i].SetActive(false);
				}
			}
		}
		
		// Update is called once per frame
		void Update()
		{
			if (pause || BMTutorial.isTutorial)
			{
				return;
			}
			
			// The clock stops as soon as every customer is served, so a finished level never also
			// reaches maxTime.
			if (customersComplete < customers)
			{
				levelTime += Time.deltaTime;
			}
			else if (BMSoundManager.GetSound("countdown") != null)
			{
				BMSoundManager.StopSound("countdown");
			}
			
			if (customersComplete >= customers || levelTime >= maxTime)
			{
				endLevel = true;					
				exitDelay += Time.deltaTime;
				
				// Fireworks start only after 2 s of end delay, and only if money reached
				// starsScore[0].
				if (fireworks != null && money >= levelInfo.starsScore[0])
				{
					if (exitDelay >= 2 && fireworks.activeSelf == false)
					{
						fireworks.SetActive(true);
					}
				}
				
				// At 4 s every money place still holding a container is clicked to collect it. If
				// anything was collected, exitDelay restarts, so Score loads 5 s after that. If
				// nothing was there, it loads at 5 s total.
				if (clearMoney == false && exitDelay >= 4)
				{
					clearMoney = true;
					bool clear = false;
					for (int i=0; i < customerManager.moneyPlace.Length; i++)
					{
						if (customerManager.moneyPlace[i].GetContainer() != null)
						{
							clear = true;
						    customerManager.moneyPlace[i].OnMouseDown();
						}
					}
					
					if (clear == true)
					{
						exitDelay = 0;
					}
				}
				else if (clearMoney == true && exitDelay >= 5)
				{
					exitDelay = 0;
					SceneManager.LoadScene(BMScenesList.Score);
				}
			}
			
			if (fireworks != null && fireworks.activeSelf == true)
			{
				// Every 0.2–0.5 s the next inactive firework child is switched on. Once all are
				// active, the loop finds none and nothing more happens.
				fireworksDelay -= Time.deltaTime;
				if (fireworksDelay <= 0)
				 {
					fireworksDelay = UnityEngine.Random.Range(0.2f, 0.5f);
					for (int i=0; i < fireworksList.Length; i++)
					{
						if (fireworksList[i].activeSelf == false)
						{
							fireworksList[i].SetActive(true);
							break;
						}					
					}						
				}
			}
		}
	
		public static void AddMoney(float money)
		{
			BMGameplayManager.money += money;
			// Clamped so that negative amounts can reduce money but never below 0.
			if (BMGameplayManager.money < 0)
			{
				BMGameplayManager.money = 0;
			}
		}
		
		public static void AddTipMoney(float tip)
		{
			BMGameplayManager.tipMoney += tip;
			if (BMGameplayManager.tipMoney < 0)
			{
				BMGameplayManager.tipMoney = 0;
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
			SceneManager.LoadScene(BMScenesList.Gameplay); 
		}
		
		public static int GetRemainderCustomers()
		{
			int val = (customers - customersComplete);
			// Clamped at 0 in case more completions were counted than customers set.
			return (val > 0 ? val : 0);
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
			// Float division, e.g. 30 s of 120 s gives 0.25.
			return levelTime / maxTime;
		}
	}
}
