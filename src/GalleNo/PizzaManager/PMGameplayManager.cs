/*
 * Runs one gameplay level. Awake resets the static score counters and Start loads the level's time
 * limit. Each frame the level clock advances until every customer is served or time runs out.
 * After the end, the level waits, shows fireworks if money reached the first star threshold,
 * collects any money still on the counter, and then loads the score scene. Other code reports
 * progress through the static Add and Set methods and reads it through the getters. These values
 * are static, so they are shared by every instance and keep their values across scene loads until
 * the next Awake.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

namespace GalleNo.PizzaManager
{
	public class PMGameplayManager : MonoBehaviour 
	{
		public static bool endLevel = false;

	    private static float money;
		private static float tipMoney;

		private static int customers;
		private static int customersComplete;
		private static float levelTime;
		private static float maxTime;

		public static bool pause = false;

		public PMCustomerManager customerManager;
		public GameObject fireworks;
		public GameObject mainTutorial;

		private GameObject[] fireworksList;
		private float fireworksDelay;

		private float exitDelay;

		private bool clearMoney;
		private PMLevelInfo levelInfo;


		private void Awake()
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


		private void Start()
		{
			PMSoundManager.StopMusic();
			PMSoundManager.PlayMusic("gameplay_01");

			levelInfo = PMUserCareer.levelInfo[PMUserCareer.GetCurrentLevelID()];
			maxTime = levelInfo.time;

			if (fireworks != null)
			{
				int fireworksCount = fireworks.transform.childCount;
				fireworksList = new GameObject[fireworksCount];
				for (int i = 0; i < fireworksCount; i++)
				{
					fireworksList[i] = fireworks.transform.GetChild(i).gameObject;
					fireworksList[i].SetActive(false);
				}
			}
		}


		private void Update()
		{
			if (pause)
			{
				mainTutorial.SetActive(false);
			}
			else
			{
				mainTutorial.SetActive(true);
			}

			// While paused or in the tutorial, the clock, the end check and the fireworks all
			// freeze.
			if (pause || PMTutorial.isTutorial)
			{
				return;
			}
			//Gameplay levelTime
			if (customersComplete < customers)
			{
				levelTime += Time.deltaTime;
			}
			else if (PMSoundManager.GetSound("countdown") != null)
			{
				PMSoundManager.StopSound("countdown");
			}

			//Endgame
			if (customersComplete >= customers || levelTime >= maxTime)
			{
				endLevel = true;
				exitDelay += Time.deltaTime;
				if (fireworks != null && money >= levelInfo.starsScore[0] && exitDelay >= 2 && !fireworks.activeSelf)
				{
					fireworks.SetActive(true);
				}

				//Transform money to coins
				if (!clearMoney && exitDelay >= 4)
				{
					clearMoney = true;

					bool found = false;
					for (int i = 0; i < customerManager.moneyPlace.Length; i++)
					{
						if (customerManager.moneyPlace[i].GetContainer() != null)
						{
							found = true;
							customerManager.moneyPlace[i].OnMouseDown();
						}
					}

					if (found)
					{
						exitDelay = 0;
					}
				}
				else if (clearMoney && exitDelay >= 5)
				{
					exitDelay = 0;
					SceneManager.LoadScene(PMScenesList.Score);
				}
			}

			//Fireworks
			if (fireworks.activeSelf)
			{
				fireworksDelay -= Time.deltaTime;
				if (fireworksDelay <= 0)
				{
					fireworksDelay = UnityEngine.Random.Range(0.2f, 0.5f);
					for (int i = 0; i < fireworksList.Length; i++)
					{
						if (!fireworksList[i].activeSelf)
						{
							fireworksList[i].SetActive(true);
							break;
						}
					}
				}
			}
		}


		/// <summary>
		/// The total is clamped at zero, so a large negative amount can lower it to 0 but never
		/// below.
		/// </summary>
		public static void AddMoney(float money)
		{
			PMGameplayManager.money += money;
			if (PMGameplayManager.money < 0)
			{
				PMGameplayManager.money = 0;
			}
		}


		public static void AddTipMoney(float tip)
		{
			tipMoney += tip;
			if (tipMoney < 0)
			{
				tipMoney = 0;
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
			SceneManager.LoadScene(PMScenesList.Gameplay);
		}


		/// <summary>
		/// The result is clamped at zero, so completions beyond the customer count return 0, not a
		/// negative number.
		/// </summary>
		public static int GetRemainderCustomers()
		{
			int value  = customers - customersComplete;

			return value > 0 ? value : 0;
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


		/// <summary>
		/// This is elapsed time as a fraction of the limit. For example, 30 s of a 120 s level
		/// gives 0.25.
		/// </summary>
		public static float GetTimeProgress()
		{
			return levelTime / maxTime;
		}
	}
}
