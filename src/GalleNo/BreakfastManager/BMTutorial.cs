/*
 * Runs the in-game tutorial as a set of steps, each with a numeric ID that is also its index in
 * the static available array. A StartTutorial method shows one overlay, sets tutorialID and
 * isTutorial, and may set origin and destination, the place stores the step moves an item from and
 * to. Tap handlers and Update end a step with ClearTutorial, which hides every overlay and resets
 * the state, and then start the next step or mark finished steps unavailable and Save them to
 * PlayerPrefs. Start picks at most one tutorial per scene from the saved flags and the player's
 * level. Pausing gameplay is done through BMGameplayManager.pause.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
	public class BMTutorial : MonoBehaviour
	{
		//-----------------------------------
		// static variable
		//-----------------------------------

		public static bool isTutorial = false;
		/// <summary>
		/// -1 means no step is active; ClearTutorial puts it back to -1.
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
		public static int tutorialUpgradeNagScreen = 10;
		public static int tutorial_Toaster_Intro = 11;
		public static int tutorial_Toaster_1 = 12;
		public static int tutorial_Toaster_2 = 13;
		public static int tutorial_Toaster_3 = 14;
		public static int tutorial_Toaster_4 = 15;
		public static int tutorial_Toaster_5 = 16;
		public static int tutorial_Toaster_Finish = 17;
		public static int tutorial_FryingPan_Intro = 18;
		public static int tutorial_FryingPan_1 = 19;
		public static int tutorial_FryingPan_2 = 20;
		public static int tutorial_FryingPan_3 = 21;
		public static int tutorial_FryingPan_4 = 22;
		public static int tutorial_FryingPan_Finish = 23;
		public static int tutorial_IceMelting = 24;
		/// <summary>
		/// available below is sized from this value, so it must stay declared above available:
		/// static initializers run in text order, and if available came first tutorialMax would
		/// still be 0, giving an empty array.
		/// </summary>
		public static int tutorialMax = 25;

		//-----------------------------------
		// public variable
		//-----------------------------------

		public BMCustomerManager customerManager;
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
		public GameObject upgradeNagScreen;
		public GameObject screen_Toaster_Init;
		public GameObject screen_Toaster_1;
		public GameObject screen_Toaster_2;
		public GameObject screen_Toaster_3;
		public GameObject screen_Toaster_4;
		public GameObject screen_Toaster_5;
		public GameObject screen_Toaster_Finish;
		public GameObject screen_FryingPan_Init;
		public GameObject screen_FryingPan_1;
		public GameObject screen_FryingPan_2;
		public GameObject screen_FryingPan_3;
		public GameObject screen_FryingPan_4;
		public GameObject screen_FryingPan_Finish;
		public GameObject screen_IceMelting;

		public BMPlaceStore takeCake_Cake;
		public BMPlaceStore takeCake_Plate;
		public BMPlaceStore createPizza_Ketchup;
		public BMPlaceStore createPizza_Plate;
		public BMPlaceStore bakePizza_Plate;
		public BMPlaceStore bakePizza_Oven;
		public BMPlaceStore givePizza_Oven;
		public BMPlaceStore takeMoney_Money;
		public BMPlaceStore giveJuice_Juice;
		public BMPlaceStore[] place_Toaster;
		public BMPlaceStore place_Toast;
		public BMPlaceStore place_Plate;
		public BMPlaceStore place_Cheese;
		public BMPlaceStore place_FryingPan;
		public BMPlaceStore place_Pancake;

		//-----------------------------------
		// private variable
		//-----------------------------------

		private float welcomeDelay = 1f;

		//-----------------------------------
		// private variable
		//-----------------------------------

		private static BMTutorial instance = null;

		//-----------------------------------
		// static public variable
		//-----------------------------------

		public static bool[] available = new bool[tutorialMax];
		/// <summary>
		/// Place store the current step takes an item from; null when no step needs one.
		/// </summary>
		public static BMPlaceStore origin = null;
		/// <summary>
		/// Place store the current step delivers to; Update reads it during the take-cake step to
		/// see when that step is done.
		/// </summary>
		public static BMPlaceStore destination = null;

		//-----------------------------------
		// private functions
		//-----------------------------------

		public BMTutorial()
		{
		}

		private void Awake()
		{
			instance = this;

			welcomeDelay = 1f;
			// tutorialID is static and can still hold a step from the previous scene, so clearing
			// here hides every overlay and lifts a pause that step had set.
			ClearTutorial();
		}

		/// <summary>
		/// Returns the first non-null place that is active in the scene hierarchy, or null when the
		/// array is null, empty or has no active place.
		/// </summary>
		private BMPlaceStore GetAvailable(BMPlaceStore[] places)
		{
			if (places != null && places.Length > 0)
			{
				int num = places.Length;
				for (int i = 0; i < num; i++)
				{
					if (places[i] != null && places[i].gameObject.activeInHierarchy && places[i].gameObject.activeSelf)
					{
						return places[i];
					}
				}
			}
			return null;
		}

		private void Start()
		{
			// At most one branch runs, checked in this order: the welcome tutorial on level ID 0,
			// then the toaster intro, then the frying-pan intro, then the upgrade nag screen.
			if (available[tutorialWelcome] && BMUserCareer.GetCurrentLevelID() == 0)
			{
				StartTutorial_Welcome();
			}
			else if (available[tutorial_Toaster_Intro] && BMUserCareer.equipment[24].IsAvailable(0) && BMUserCareer.GetCurrentLevelID() == BMUserCareer.equipment[24].GetUnlockLevel() - 1)
			{
				StartTutorial_Toaster_Intro();
			}
			else if (available[tutorial_FryingPan_Intro] && BMUserCareer.equipment[25].IsAvailable(0) && BMUserCareer.GetCurrentLevelID() == BMUserCareer.equipment[25].GetUnlockLevel() - 1)
			{
				StartTutorial_FryingPan_Intro();
			}
			else if (BMUserCareer.totalGameplayTime >= 900f)
			{
				// The counter restarts even when the nag screen is skipped because all equipment
				// is done.
				BMUserCareer.totalGameplayTime = 0f;
				// The nag screen only shows while equipment progress is short of 1; Approximately
				// avoids a float compare that is off by a tiny amount.
				if (!Mathf.Approximately(BMUserCareer.GetEquipmentProgress(), 1f))
				{
					Start_UpgradeNagScreen();
				}
			}
		}

		public void StartTutorial_Toaster_Intro()
		{
			screen_Toaster_Init.SetActive(true);
			isTutorial = true;
			tutorialID = tutorial_Toaster_Intro;
		}

		public void StartTutorial_Toaster_1()
		{
			screen_Toaster_1.SetActive(true);
			tutorialID = tutorial_Toaster_1;
			isTutorial = true;
			origin = place_Toast;
			// The toast goes to the first active toaster; this is null if no toaster place is
			// active.
			destination = GetAvailable(place_Toaster);
		}

		public void StartTutorial_Toaster_2()
		{
			screen_Toaster_2.SetActive(true);
			tutorialID = tutorial_Toaster_2;
			isTutorial = true;
			origin = GetAvailable(place_Toaster);
			// Origin and destination are the same active toaster.
			destination = GetAvailable(place_Toaster);
		}

		public void StartTutorial_Toaster_3()
		{
			screen_Toaster_3.SetActive(true);
			tutorialID = tutorial_Toaster_3;
			isTutorial = true;
			origin = GetAvailable(place_Toaster);
			destination = place_Plate;
		}

		public void StartTutorial_Toaster_4()
		{
			screen_Toaster_4.SetActive(true);
			tutorialID = tutorial_Toaster_4;
			isTutorial = true;
			origin = place_Cheese;
			destination = place_Plate;
		}

		public void StartTutorial_Toaster_5()
		{
			screen_Toaster_5.SetActive(true);
			tutorialID = tutorial_Toaster_5;
			isTutorial = true;
			origin = place_Plate;
			// Targets the second customer in the list, so at least two customers must exist when
			// this step starts.
			destination = customerManager.GetCustomerList()[1].placeStore;
		}

		public void StartTutorial_Toaster_Finish()
		{
			screen_Toaster_Finish.SetActive(true);
			tutorialID = tutorial_Toaster_Finish;
			isTutorial = true;
		}

		/// <summary>
		/// Clears the flags for the intro and steps 1 to 5, so Start no longer shows the toaster
		/// intro; Save then writes them to PlayerPrefs.
		/// </summary>
		public void CompleteTutorial_Toaster()
		{
			available[tutorial_Toaster_Intro] = false;
			available[tutorial_Toaster_1] = false;
			available[tutorial_Toaster_2] = false;
			available[tutorial_Toaster_3] = false;
			available[tutorial_Toaster_4] = false;
			available[tutorial_Toaster_5] = false;
			// Reset here as well as in ClearTutorial so the class is left with no active step even
			// when this is called on its own.
			tutorialID = -1;
			isTutorial = false;
			Save();
		}

		public void StartTutorial_FryingPan_Intro()
		{
			screen_FryingPan_Init.SetActive(true);
			isTutorial = true;
			tutorialID = tutorial_FryingPan_Intro;
		}

		public void StartTutorial_FryingPan_1()
		{
			screen_FryingPan_1.SetActive(true);
			tutorialID = tutorial_FryingPan_1;
			isTutorial = true;
			origin = place_Pancake;
			destination = place_FryingPan;
		}

		public void StartTutorial_FryingPan_2()
		{
			screen_FryingPan_2.SetActive(true);
			tutorialID = tutorial_FryingPan_2;
			isTutorial = true;
			origin = place_FryingPan;
			// Origin and destination are the same frying pan.
			destination = place_FryingPan;
		}

		public void StartTutorial_FryingPan_3()
		{
			screen_FryingPan_3.SetActive(true);
			tutorialID = tutorial_FryingPan_3;
			isTutorial = true;
			origin = place_FryingPan;
			destination = place_Plate;
		}

		public void StartTutorial_FryingPan_4()
		{
			screen_FryingPan_4.SetActive(true);
			tutorialID = tutorial_FryingPan_4;
			isTutorial = true;
			origin = place_Plate;
			// Like the toaster step 5, this needs at least two customers.
			destination = customerManager.GetCustomerList()[1].placeStore;
		}

		public void StartTutorial_FryingPan_Finish()
		{
			screen_FryingPan_Finish.SetActive(true);
			tutorialID = tutorial_FryingPan_Finish;
			isTutorial = true;
		}

		/// <summary>
		/// Clears the frying-pan intro and steps 1 to 4 and saves them, so Start no longer offers
		/// this tutorial.
		/// </summary>
		public void CompleteTutorial_FryingPan()
		{
			available[tutorial_FryingPan_Intro] = false;
			available[tutorial_FryingPan_1] = false;
			available[tutorial_FryingPan_2] = false;
			available[tutorial_FryingPan_3] = false;
			available[tutorial_FryingPan_4] = false;
			tutorialID = -1;
			isTutorial = false;
			Save();
		}

		private void Update()
		{
			if (isTutorial)
			{
				if (tutorialID == tutorialWelcome)
				{
					// The welcome overlay gets one second of running gameplay before the pause is
					// set; after that the pause is set again every frame until the step is
					// cleared.
					if (welcomeDelay > 0f)
					{
						welcomeDelay -= Time.deltaTime;
					}
					else
					{
						BMGameplayManager.pause = true;
					}
				}
				else if (tutorialID == tutorialTakeCake && destination.GetContainer() != null)
				{
					// Clearing must come before the next start, because ClearTutorial hides every
					// overlay and resets tutorialID and would undo the new step if run after it.
					ClearTutorial();
					StartTutorial_CreatePizza();
				}
			}
			else if (!BMGameplayManager.pause)
			{
				BMUserCareer.totalGameplayTime += Time.deltaTime;
			}
		}

		/// <summary>
		/// Each branch first clears the current step, which hides its overlay and lifts the pause
		/// for steps that set one. Skipping the welcome step marks the whole first tutorial done.
		/// Skipping an intro clears it without saving anything, so the same intro is offered again
		/// the next time Start's conditions hold. IDs not listed here do nothing.
		/// </summary>
		public void TapToSkip()
		{
			if (tutorialID == tutorialWelcome)
			{
				ClearTutorial();
				CompletedTutorial1();
			}
			else if (tutorialID == tutorialBurnPizza)
			{
				ClearTutorial();
				CompletedTutorial2();
			}
			else if (tutorialID == tutorial_IceMelting)
			{
				ClearTutorial();
				CompletedTutorialIceMelting();
			}
			else if (tutorialID == tutorialCompleted)
			{
				ClearTutorial();
				CompletedTutorial1();
			}
			else if (tutorialID == tutorialCustomerTime)
			{
				ClearTutorial();
				CompletedTutorial3();
			}
			else if (tutorialID == tutorialUpgradeNagScreen)
			{
				ClearTutorial();
			}
			else if (tutorialID == tutorial_Toaster_Intro)
			{
				ClearTutorial();
			}
			else if (tutorialID == tutorial_Toaster_Finish)
			{
				ClearTutorial();
				CompleteTutorial_Toaster();
			}
			else if (tutorialID == tutorial_FryingPan_Intro)
			{
				ClearTutorial();
			}
			else if (tutorialID == tutorial_FryingPan_Finish)
			{
				ClearTutorial();
				CompleteTutorial_FryingPan();
			}
		}

		/// <summary>
		/// Matches TapToSkip except for the welcome step and the two intros: here the welcome step
		/// moves on to take-cake and each intro moves on to its first step.
		/// </summary>
		public void TapToContinue()
		{
			if (tutorialID == tutorialWelcome)
			{
				ClearTutorial();
				StartTutorial_TakeCake();
			}
			else if (tutorialID == tutorialBurnPizza)
			{
				ClearTutorial();
				CompletedTutorial2();
			}
			else if (tutorialID == tutorial_IceMelting)
			{
				ClearTutorial();
				CompletedTutorialIceMelting();
			}
			else if (tutorialID == tutorialCompleted)
			{
				ClearTutorial();
				CompletedTutorial1();
			}
			else if (tutorialID == tutorialCustomerTime)
			{
				ClearTutorial();
				CompletedTutorial3();
			}
			else if (tutorialID == tutorialUpgradeNagScreen)
			{
				ClearTutorial();
			}
			else if (tutorialID == tutorial_Toaster_Intro)
			{
				ClearTutorial();
				StartTutorial_Toaster_1();
			}
			else if (tutorialID == tutorial_Toaster_Finish)
			{
				ClearTutorial();
				CompleteTutorial_Toaster();
			}
			else if (tutorialID == tutorial_FryingPan_Intro)
			{
				ClearTutorial();
				StartTutorial_FryingPan_1();
			}
			else if (tutorialID == tutorial_FryingPan_Finish)
			{
				ClearTutorial();
				CompleteTutorial_FryingPan();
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

		/// <summary>
		/// No pause is set here, but the nag screen is one of the IDs whose ClearTutorial sets
		/// pause to false.
		/// </summary>
		public void Start_UpgradeNagScreen()
		{
			tutorialID = tutorialUpgradeNagScreen;
			isTutorial = true;
			upgradeNagScreen.SetActive(true);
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
			// These steps pause gameplay at once, and ClearTutorial lifts the pause because their
			// IDs are in its list.
			BMGameplayManager.pause = true;
			burnPizza.SetActive(true);
			tutorialID = tutorialBurnPizza;
			isTutorial = true;
		}

		public void StartTutorial_IceMelting()
		{
			BMGameplayManager.pause = true;
			screen_IceMelting.SetActive(true);
			tutorialID = tutorial_IceMelting;
			isTutorial = true;
		}

		public void StartTutorial_GivePizza()
		{
			givePizza.SetActive(true);
			tutorialID = tutorialGivePizza;
			isTutorial = true;
			origin = givePizza_Oven;
			destination = customerManager.GetCustomerList()[1].placeStore;
		}

		public void StartTutorial_TakeMoney()
		{
			takeMoney.SetActive(true);
			tutorialID = tutorialTakeMoney;
			isTutorial = true;
			origin = takeMoney_Money;
		}

		public void StartTutorial_GiveJuice()
		{
			giveJuice.SetActive(true);
			tutorialID = tutorialGiveJuice;
			isTutorial = true;
			origin = giveJuice_Juice;
			// Juice goes to the first customer, while the pizza steps target the second.
			destination = customerManager.GetCustomerList()[0].placeStore;
		}

		public void StartTutorial_CustomerTime()
		{
			BMGameplayManager.pause = true;
			customerTime.SetActive(true);
			tutorialID = tutorialCustomerTime;
			isTutorial = true;
		}

		public void StartTutorial_Completed()
		{
			BMGameplayManager.pause = true;
			completed.SetActive(true);
			tutorialID = tutorialCompleted;
			isTutorial = true;
		}

		/// <summary>
		/// Marks the welcome, take-cake, create-pizza, bake, give-pizza, give-juice, take-money and
		/// completed steps as done and saves them; the burn-pizza step keeps its own flag.
		/// </summary>
		public void CompletedTutorial1()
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

		private void CompletedTutorial2()
		{
			available[tutorialBurnPizza] = false;
			Save();
		}

		private void CompletedTutorial3()
		{
			available[tutorialCustomerTime] = false;
			Save();
		}

		private void CompletedTutorialIceMelting()
		{
			available[tutorial_IceMelting] = false;
			Save();
		}

		//-----------------------------------
		// static public functions
		//-----------------------------------

		public static BMTutorial GetInstance()
		{
			return instance;
		}

		//-----------------------------------
		// public functions
		//-----------------------------------

		public static void Initialize()
		{
		}

		public void ClearTutorial()
		{
			// The check must come before tutorialID is reset below; only these steps set or rely
			// on the pause, so only they release it.
			bool flag = tutorialID == tutorialWelcome || tutorialID == tutorialCompleted || tutorialID == tutorialBurnPizza || tutorialID == tutorialCustomerTime || tutorialID == tutorialUpgradeNagScreen || tutorialID == tutorial_IceMelting;
			if (flag)
			{
				BMGameplayManager.pause = false;
			}
			welcome.SetActive(false);
			takeCake.SetActive(false);
			createPizza.SetActive(false);
			bakePizza.SetActive(false);
			burnPizza.SetActive(false);
			screen_IceMelting.SetActive(false);
			givePizza.SetActive(false);
			giveJuice.SetActive(false);
			takeMoney.SetActive(false);
			completed.SetActive(false);
			customerTime.SetActive(false);
			loadingWheel.SetActive(false);
			upgradeNagScreen.SetActive(false);
			screen_Toaster_Init.SetActive(false);
			screen_Toaster_1.SetActive(false);
			screen_Toaster_2.SetActive(false);
			screen_Toaster_3.SetActive(false);
			screen_Toaster_4.SetActive(false);
			screen_Toaster_5.SetActive(false);
			screen_Toaster_Finish.SetActive(false);
			screen_FryingPan_Init.SetActive(false);
			screen_FryingPan_1.SetActive(false);
			screen_FryingPan_2.SetActive(false);
			screen_FryingPan_3.SetActive(false);
			screen_FryingPan_4.SetActive(false);
			screen_FryingPan_Finish.SetActive(false);
			tutorialID = -1;
			isTutorial = false;
			origin = null;
			destination = null;
		}

		//-----------------------------------
		// static public functions
		//-----------------------------------

		public static void Reset()
		{
			// Sets every step back to available in memory only; Save must be called to keep the
			// change.
			for (int i = 0; i < available.Length; i++)
			{
				available[i] = true;
			}
		}

		public static void Load()
		{
			for (int i = 0; i < available.Length; i++)
			{
				// Keys use the index plus one, so step 0 is read from "BR_TutorialAvailable_1". A
				// missing key defaults to 1, which counts as available on a new install.
				int num = PlayerPrefs.GetInt("BR_TutorialAvailable_" + (i + 1), 1);
				available[i] = ((num == 1) ? true : false);
			}
		}

		public static void Save()
		{
			for (int i = 0; i < available.Length; i++)
			{
				// Writes all flags, 1 for available and 0 for done, under the same keys Load
				// reads.
				PlayerPrefs.SetInt("BR_TutorialAvailable_" + (i + 1), available[i] ? 1 : 0);
			}
		}
	}
}
