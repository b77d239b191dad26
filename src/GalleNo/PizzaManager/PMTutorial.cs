/*
 * Drives a step-by-step in-game tutorial. Each StartTutorial_ method shows one hint object and
 * records the step in the static tutorialID; drag steps also set the static origin and destination
 * slots. ClearTutorial hides every hint and resets that state before the next step starts. Steps
 * advance either from Update (a timed pause on welcome, or the cake landing on the plate) or from
 * TapToContinue on the pausing steps. The final taps mark groups of steps done in the static
 * available array, which Save and Load keep in PlayerPrefs.
 */
using GalleNo.PizzaManager;

using UnityEngine;
 

namespace GalleNo.PizzaManager

{
	public class PMTutorial : MonoBehaviour

	{
		public PMCustomerManager customerManager;
		public GameObject welcome;
		public GameObject takeCake;
		public GameObject createPizza;
		public GameObject bakePizza;
		public GameObject burnPizza;
		public GameObject givePizza;
		public GameObject giveJuice;
		public GameObject takeMoney;
		public GameObject completed;
		public GameObject customerTime;
		public GameObject loadingWheel;
		public PMPlaceStore takeCake_Cake;
		public PMPlaceStore takeCake_Plate;
		public PMPlaceStore createPizza_Ketchup;
		public PMPlaceStore createPizza_Plate;
		public PMPlaceStore bakePizza_Plate;
		public PMPlaceStore bakePizza_Oven;
		public PMPlaceStore givePizza_Oven;
		public PMPlaceStore takeMoney_Money;
		public PMPlaceStore giveJuice_Juice;
		/// <summary>
		/// Seconds the welcome hint runs before Update pauses gameplay; it only counts down while
		/// the welcome step is active.
		/// </summary>
		private float welcomeDelay = 1.0f;
		/// <summary>
		/// Set in Awake, so GetInstance returns the most recently awakened component, or null
		/// before any has woken.
		/// </summary>
		static PMTutorial instance = null;
		
		void Awake()

		{
			instance = this;
			welcomeDelay = 1.0f;
			// tutorialID, origin and destination are static and can carry over from an earlier
			// instance; clearing here hides all hints and lifts the pause if a pausing step was
			// left active.
			ClearTutorial();
		}


		void Start()

		{
			// Welcome starts only when it is not marked done and the current level ID is 0; Load
			// must have run for the flag to reflect saved progress.
			if (available[tutorialWelcome] && 0 == PMUserCareer.GetCurrentLevelID())

			{
				StartTutorial_Welcome();
			}
		}

		void Update()
		{
			if (isTutorial)
			{
				if (tutorialWelcome == tutorialID)
				{
					// With the default 1.0 seconds, gameplay keeps running for about a second,
					// then pause is set every frame until TapToContinue clears the step.
					if (welcomeDelay > 0)
					{
						welcomeDelay -= Time.deltaTime;
					} else
					{
						PMGameplayManager.pause = true;
					}
				} else if (tutorialTakeCake == tutorialID)
				{
					// The step ends once the plate slot holds a container. ClearTutorial must run
					// before the next start, since it nulls origin and destination, which the
					// create-pizza step then sets again.
					if (null != destination.GetContainer())
					{
						ClearTutorial();
						StartTutorial_CreatePizza();
					}
				}
			}
		}

		/// <summary>
		/// Only the four steps that wait for a tap respond; any other step ignores it. Each branch
		/// clears first, so ClearTutorial still sees the old tutorialID and lifts the pause.
		/// </summary>
		public void TapToContinue()
		{
			if (tutorialWelcome == tutorialID)
			{
				ClearTutorial();
				StartTutorial_TakeCake();
			} else if (tutorialBurnPizza == tutorialID)
			{
				ClearTutorial();
				CompletedTutorial2();
			} else if (tutorialCompleted == tutorialID)
			{
				ClearTutorial();
				CompletedTutorial1();
			} else if (tutorialCustomerTime == tutorialID)
			{
				ClearTutorial();
				CompletedTutorial3();
			}
		}

		public void StartTutorial_Welcome()
		{
			welcome.SetActive(true);
			tutorialID = tutorialWelcome;
			isTutorial = true;
		}

		public void StartTutorial_TakeCake()
		{
			takeCake.SetActive(true);
			tutorialID = tutorialTakeCake;
			isTutorial = true;
			origin = takeCake_Cake;
			destination = takeCake_Plate;
		}

		public void StartTutorial_CreatePizza()
		{
			createPizza.SetActive(true);
			tutorialID = tutorialCreatePizza;
			isTutorial = true;
			origin = createPizza_Ketchup;
			destination = createPizza_Plate;
		}

		public void StartTutorial_BakePizza()
		{
			bakePizza.SetActive(true);
			tutorialID = tutorialBakePizza;
			isTutorial = true;
			origin = bakePizza_Plate;
			destination = bakePizza_Oven;
		}

		public void StartTutorial_BurnPizza()
		{
			PMGameplayManager.pause = true;
			burnPizza.SetActive(true);
			tutorialID = tutorialBurnPizza;
			isTutorial = true;
		}

		public void StartTutorial_GivePizza()
		{
			givePizza.SetActive(true);
			tutorialID = tutorialGivePizza;
			isTutorial = true;
			origin = givePizza_Oven;
			// Requires the customer manager to list at least two customers; the second one's slot
			// is the target.
			destination = customerManager.GetCustomerList()[1].placeStore;
		}

		public void StartTutorial_TakeMoney()
		{
			takeMoney.SetActive(true);
			tutorialID = tutorialTakeMoney;
			isTutorial = true;
			// No destination is set here, so destination keeps whatever value it already had.
			origin = takeMoney_Money;
		}

		public void StartTutorial_GiveJuice()
		{
			giveJuice.SetActive(true);
			tutorialID = tutorialGiveJuice;
			isTutorial = true;
			origin = giveJuice_Juice;
			destination = customerManager.GetCustomerList()[0].placeStore;
		}

		public void StartTutorial_CustomerTime()
		{
			PMGameplayManager.pause = true;
			customerTime.SetActive(true);
			tutorialID = tutorialCustomerTime;
			isTutorial = true;
		}

		public void StartTutorial_Completed()
		{
			PMGameplayManager.pause = true;
			completed.SetActive(true);
			tutorialID = tutorialCompleted;
			isTutorial = true;
		}

		/// <summary>
		/// Marks the main sequence done; burn-pizza and customer-time are left as they are and are
		/// closed by CompletedTutorial2 and CompletedTutorial3.
		/// </summary>
		void CompletedTutorial1()

		{
			available[tutorialWelcome] = false;
			available[tutorialTakeCake] = false;
			available[tutorialCreatePizza] = false;
			available[tutorialBakePizza] = false;
			available[tutorialGivePizza] = false;
			available[tutorialGiveJuice] = false;
			available[tutorialTakeMoney] = false;
			available[tutorialCompleted] = false;
			Save();
		}

		void CompletedTutorial2()

		{
			available[tutorialBurnPizza] = false;
			Save();
		}

		void CompletedTutorial3()

		{
			available[tutorialCustomerTime] = false;
			Save();
		}

		public static PMTutorial GetInstance()
		{
			return instance;
		}

		public static void Initialize()
		{
		}
		
		public void ClearTutorial()

		{
			// These four steps are the ones that set PMGameplayManager.pause, so only they release
			// it here.
			if (tutorialWelcome == tutorialID || tutorialCompleted == tutorialID || tutorialBurnPizza == tutorialID || tutorialCustomerTime == tutorialID)

			{
				PMGameplayManager.pause = false;
			}
			welcome.SetActive(false);
			takeCake.SetActive(false);
			createPizza.SetActive(false);
			bakePizza.SetActive(false);
			burnPizza.SetActive(false);
			givePizza.SetActive(false);
			giveJuice.SetActive(false);
			takeMoney.SetActive(false);
			completed.SetActive(false);
			customerTime.SetActive(false);
			loadingWheel.SetActive(false);
			tutorialID = -1;
			isTutorial = false;
			origin = null;
			destination = null;
		}
		
		public static void Reset()

		{
			for (int idx = 0; idx < available.Length; idx++)

			{
				available[idx] = true;
			}
		}

		public static void Load()

		{
			for (int idx = 0; idx < available.Length; idx++)

			{
				// Keys are numbered from 1, so index 0 (welcome) reads suffix 1; a missing key
				// defaults to 1, which reads as still available.
				available[idx] = (1 == PlayerPrefs.GetInt("PM_TutorialAvailable_" + (idx + 1), 1)) ? true : false;
			}
		}

		public static void Save()

		{
			for (int idx = 0; idx < available.Length; idx++)

			{
				PlayerPrefs.SetInt("PM_TutorialAvailable_" + (idx + 1), (available[idx]) ? 1 : 0);
			}
		}

		public static bool isTutorial = false;
		/// <summary>
		/// -1 means no step is active; 0 to 9 index the available array, whose size is tutorialMax.
		/// </summary>
		public static int tutorialID = -1;
		public static int tutorialWelcome = 0;
		public static int tutorialTakeCake = 1;
		public static int tutorialCreatePizza = 2;
		public static int tutorialBakePizza = 3;
		public static int tutorialBurnPizza = 4;
		public static int tutorialGivePizza = 5;
		public static int tutorialGiveJuice = 6;
		public static int tutorialTakeMoney = 7;
		public static int tutorialCompleted = 8;
		public static int tutorialCustomerTime = 9;
		public static int tutorialMax = 10;
		public static bool[] available = new bool[tutorialMax];
		/// <summary>
		/// Public slots of the current drag step; both are null after ClearTutorial and during
		/// tap-only steps.
		/// </summary>
		public static PMPlaceStore origin = null;
		public static PMPlaceStore destination = null;
	}
}
