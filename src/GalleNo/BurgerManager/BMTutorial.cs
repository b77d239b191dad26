/*
 * Runs the in-game tutorial as a step machine kept in static fields. tutorialID names the current
 * step, isTutorial says a step is showing, and origin and destination are the two BMPlaceStore
 * slots the step points the player at. Each StartTutorial_ method shows one screen and sets that
 * state. ClearTutorial hides every screen and resets the state, and the tap handlers clear it,
 * then either start the next step or mark a group of steps done. Per-step available flags decide
 * what is still shown and persist in PlayerPrefs through Save and Load. Update moves on from the
 * cake step and times a periodic upgrade reminder.
 */
using UnityEngine;
using UnityEngine.UI;
using GalleNo.BurgerManager;
using System;
using Object = UnityEngine.Object;

namespace GalleNo.BurgerManager
{
    public class BMTutorial : MonoBehaviour
    {
        /// <summary>
        /// Last tutorial component to wake; Awake overwrites it and GetInstance returns it.
        /// </summary>
        static BMTutorial instance = null;

        public static bool isTutorial = false;
        public static int tutorialID = -1;

        /// <summary>
        /// Step IDs. Each one also indexes available, so every ID must stay below tutorialMax (17
        /// slots, 0 to 16).
        /// </summary>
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
        public static int tutorial_UsingDeepFryier_Intro = 11;
        public static int tutorial_UsingDeepFryier_MoveRawFriesToDeepFryier = 12;
        public static int tutorial_UsingDeepFryier_WaitForFries = 13;
        public static int tutorial_UsingDeepFryier_MoveReadyFriesToClient = 14;
        public static int tutorial_UsingDeepFryier_Finish = 15;
        public static int tutorial_IceMelting = 16;
        public static int tutorialMax = 17;

        /// <summary>
        /// One flag per step, true while that step is still to be shown. Starts all false until
        /// Reset or Load fills it; Save writes it back.
        /// </summary>
        public static bool[] available = new bool[tutorialMax];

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
        public GameObject screen_UsingDeepFryier_Intro;
        public GameObject screen_UsingDeepFryier_MoveRawFriesToDeepFryier;
        public GameObject screen_UsingDeepFryier_WaitForFries;
        public GameObject screen_UsingDeepFryier_MoveReadyFriesToClient;
        public GameObject screen_UsingDeepFryier_Finish;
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

        public BMPlaceStore place_RawFries;
        public BMPlaceStore place_DeepFryier;
        public BMPlaceStore place_ReadyFries;

        /// <summary>
        /// Static, so they are readable without the instance. ClearTutorial sets both to null, and
        /// some steps set only one or neither.
        /// </summary>
        public static BMPlaceStore origin = null;
        public static BMPlaceStore destination = null;

        /// <summary>
        /// Seconds the welcome screen lets gameplay run before Update pauses it.
        /// </summary>
        float welcomeDelay = 1.0f;

        void Awake()
        {
            instance = this;

            welcomeDelay = 1.0f;

            // The step state is static, so a step left over from an earlier scene is closed here;
            // if it was one of the pausing steps, the pause is lifted too.
            ClearTutorial();
        }

        void Start()
        {
            // The welcome runs only on level 0 while it is still available. The deep-fryer intro
            // runs only on level 1, only while its step is available and only when slot 0 of the
            // deep fryer equipment is unlocked.
            if (available[tutorialWelcome] && BMUserCareer.GetCurrentLevelID() == 0)
            {
                StartTutorial_Welcome();
            }
            else if (available[tutorial_UsingDeepFryier_Intro] && BMUserCareer.equipment[BMEquipmentParam.eDeepFryerNum].IsAvailable(0) && BMUserCareer.GetCurrentLevelID() == 1)
            {
                StartTutorial_UsingDeepFryier_Intro();
            }
        }

        public void StartTutorial_UsingDeepFryier_Intro()
        {
            Debug.Log("StartTutorial_UsingDeepFryier_Intro");
            screen_UsingDeepFryier_Intro.SetActive(true);
            isTutorial = true;
            tutorialID = tutorial_UsingDeepFryier_Intro;
        }

        public void StartTutorial_UsingDeepFryier_MoveRawFriesToDeepFryier()
        {
            Debug.Log("StartTutorial_UsingDeepFryier_MoveRawFriesToDeepFryier");
            screen_UsingDeepFryier_MoveRawFriesToDeepFryier.SetActive(true);
            tutorialID = tutorial_UsingDeepFryier_MoveRawFriesToDeepFryier;
            isTutorial = true;
            origin = place_RawFries;
            destination = place_DeepFryier;
        }

        public void StartTutorial_UsingDeepFryier_WaitForFries()
        {
            Debug.Log("StartTutorial_UsingDeepFryier_WaitForFries");
            screen_UsingDeepFryier_WaitForFries.SetActive(true);
            tutorialID = tutorial_UsingDeepFryier_WaitForFries;
            isTutorial = true;
            // While the fries cook, the guide points from the fryer to the ready-fries slot.
            origin = place_DeepFryier;
            destination = place_ReadyFries;
        }

        public void StartTutorial_UsingDeepFryier_MoveReadyFriesToClient()
        {
            Debug.Log("StartTutorial_UsingDeepFryier_MoveReadyFriesToClient");
            screen_UsingDeepFryier_MoveReadyFriesToClient.SetActive(true);
            tutorialID = tutorial_UsingDeepFryier_MoveReadyFriesToClient;
            isTutorial = true;
            origin = place_ReadyFries;
            // Takes the customer at index 1, so the customer list must hold at least two entries
            // when this step starts.
            destination = customerManager.GetCustomerList()[1].placeStore;
        }

        public void StartTutorial_UsingDeepFryier_Finish()
        {
            Debug.Log("StartTutorial_UsingDeepFryier_Finish");
            screen_UsingDeepFryier_Finish.SetActive(true);
            tutorialID = tutorial_UsingDeepFryier_Finish;
            isTutorial = true;
        }

        /// <summary>
        /// Marks steps 11 to 14 done and saves. Flag 15 (Finish) is not changed here.
        /// </summary>
        public void CompleteTutorial_UsingDeepFryier()
        {
            Debug.Log("CompleteTutorial_UsingDeepFryier");
            available[tutorial_UsingDeepFryier_Intro] = false;
            available[tutorial_UsingDeepFryier_MoveRawFriesToDeepFryier] = false;
            available[tutorial_UsingDeepFryier_WaitForFries] = false;
            available[tutorial_UsingDeepFryier_MoveReadyFriesToClient] = false;
            tutorialID = -1;
            isTutorial = false;
            Save();
        }

        void Update()
        {
            if (isTutorial)
            {
                // Gameplay runs during the delay. For example, 1.0 s drops by deltaTime each
                // frame, about 60 frames at 60 fps. After that, pause is set again every frame
                // until ClearTutorial lifts it.
                if (tutorialID == tutorialWelcome)
                {
                    if (welcomeDelay > 0)
                    {
                        welcomeDelay -= Time.deltaTime;
                    }
                    else
                    {
                        BMGameplayManager.pause = true;
                    }
                }
                else if (tutorialID == tutorialTakeCake)
                {
                    // The cake step ends once the destination plate holds a container, then goes
                    // straight to the bake step; the create-pizza step is not entered from here.
                    if (destination.GetContainer() != null)
                    {
                        ClearTutorial();
                        StartTutorial_BakePizza();
                    }
                }
            }
            else
            {
                // Only unpaused time outside a tutorial adds to the counter.
                if (!BMGameplayManager.pause)
                {
                    BMUserCareer.totalGameplayTime += Time.deltaTime;
                    // 60 × 15 = 900 seconds of play between reminders.
                    const float utilHintDemonstrationTime = (60.0f * 15.0f);
                    if (BMUserCareer.totalGameplayTime >= utilHintDemonstrationTime)
                    {
                        // The counter restarts whether or not the reminder shows, so the check
                        // repeats every 900 s.
                        BMUserCareer.totalGameplayTime = 0;
                        // Approximately is used because progress is a float; a value equal to 1
                        // suppresses the reminder.
                        if (!Mathf.Approximately(BMUserCareer.GetEquipmentProgress(), 1))
                        {
                            Start_UpgradeNagScreen();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Skip ends the welcome and completed screens the same way, by finishing the whole first
        /// group. The upgrade reminder and the deep-fryer intro only close without saving, so the
        /// intro's flag stays true and it is offered again the next time level 1 starts.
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
            else if (tutorialID == tutorial_UsingDeepFryier_Intro)
            {
                ClearTutorial();
            }
            else if (tutorialID == tutorial_UsingDeepFryier_Finish)
            {
                ClearTutorial();
                CompleteTutorial_UsingDeepFryier();
            }
        }

        /// <summary>
        /// Differs from TapToSkip only for the welcome, which goes on to the cake step, and for the
        /// deep-fryer intro, which goes on to moving the raw fries; every other step ends the same
        /// way.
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
            else if (tutorialID == tutorial_UsingDeepFryier_Intro)
            {
                ClearTutorial();
                StartTutorial_UsingDeepFryier_MoveRawFriesToDeepFryier();
            }
            else if (tutorialID == tutorial_UsingDeepFryier_Finish)
            {
                ClearTutorial();
                CompleteTutorial_UsingDeepFryier();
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
            // Burn pizza, ice melting, customer time and completed pause gameplay at once.
            // ClearTutorial lifts that pause because these IDs are in its list.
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
            // Give-pizza targets customer index 1, and give-juice (below) targets index 0.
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
        /// Marks steps 0 to 8 done except burn pizza (4), which CompletedTutorial2 handles on its
        /// own, then saves.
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

        void CompletedTutorialIceMelting()
        {
            available[tutorial_IceMelting] = false;
            Save();
        }

        public static BMTutorial GetInstance()
        {
            return instance;
        }

        public static void Initialize()
        {
        }

        public void ClearTutorial()
        {
            // The pause is lifted only for the steps in this list; for drag steps, a pause set
            // elsewhere is left alone. This must be read before tutorialID is reset further down.
            var needToSetPauseToFalse = (tutorialID == tutorialWelcome || tutorialID == tutorialCompleted || tutorialID == tutorialBurnPizza ||
                                         tutorialID == tutorialCustomerTime || tutorialID == tutorialUpgradeNagScreen ||
                                         tutorialID == tutorial_IceMelting);
            if (needToSetPauseToFalse)
            {
                BMGameplayManager.pause = false;
            }

            // Every screen is hidden, whatever step was active, so each referenced GameObject must
            // be assigned in the scene.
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
            screen_UsingDeepFryier_Intro.SetActive(false);
            screen_UsingDeepFryier_MoveRawFriesToDeepFryier.SetActive(false);
            screen_UsingDeepFryier_WaitForFries.SetActive(false);
            screen_UsingDeepFryier_MoveReadyFriesToClient.SetActive(false);
            screen_UsingDeepFryier_Finish.SetActive(false);
            tutorialID = -1;
            isTutorial = false;
            origin = null;
            destination = null;
        }

        /// <summary>
        /// Marks all 17 steps available in memory only; Save must follow for the change to persist.
        /// </summary>
        public static void Reset()
        {
            for (int i = 0; i < available.Length; i++)
            {
                available[i] = true;
            }
        }

        public static void Load()
        {
            for (int i = 0; i < available.Length; i++)
            {
                // Key suffixes start at 1, so step 0 uses "BM_TutorialAvailable_1" and step 16
                // uses "BM_TutorialAvailable_17". A missing key defaults to 1, so a new player
                // sees every tutorial.
                available[i] = PlayerPrefs.GetInt("BM_TutorialAvailable_" + (i + 1), 1) == 1 ? true : false;
            }
        }

        public static void Save()
        {
            for (int i = 0; i < available.Length; i++)
            {
                PlayerPrefs.SetInt("BM_TutorialAvailable_" + (i + 1), available[i] == true ? 1 : 0);
            }
        }
    }
}
