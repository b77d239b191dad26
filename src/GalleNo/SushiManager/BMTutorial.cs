/*
 * Drives the in-game tutorial as a small state machine held in static fields. tutorialID says
 * which step is showing, isTutorial says whether any step is showing, and available records which
 * steps the player still has to see; available is persisted through PlayerPrefs. Each
 * StartTutorial_ method shows its pop-up, sets the step id and, for drag steps, stores an origin
 * and a destination place. The button handlers TapToSkip and TapToContinue call ClearTutorial,
 * which hides every pop-up, stops coroutines and resets the state. They then either start the next
 * step or mark a group of steps done and save. Outside tutorials, Update also counts unpaused play
 * time and raises an upgrade reminder every fifteen minutes.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    /// <summary>
    /// 
    /// - INIT
    /// 0 - Initialize();
    /// - Start
    /// - Awake
    /// 
    /// 
    /// BUTTON'S EVENT's
    /// - TapToSkip()
    /// - TapToContinue()
    /// - Start_UpgradeNagScreen()
    /// 
    /// </summary>
	public class BMTutorial : MonoBehaviour
	{
		/// <summary>
		/// Supplies the target customer for the give-pizza, give-juice and give-candy steps.
		/// </summary>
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
        public GameObject loadingWheelTea;
        public GameObject upgradeNagScreen;
        public GameObject juicePour;
        public GameObject giveCandy_tut;
        
        public BMPlaceStore takeCake_Cake;
        public BMPlaceStore takeCake_Plate;
        public BMPlaceStore createPizza_Ketchup;
        public BMPlaceStore createPizza_Plate;
        public MovingTable bakePizza_Plate;
		public GameObject bakePizza_Oven;
		public BMPlaceStore givePizza_Oven;
        public BMPlaceStore takeMoney_Money;
		public BMPlaceStore giveJuice_Juice;
        public BMPlaceStore giveCandy_source;
        
        public Animator candyGiveAnimator;

		/// <summary>
		/// Seconds the welcome pop-up waits before gameplay is paused; Update counts it down.
		/// </summary>
		private float welcomeDelay = 1.0f;
        
		private static BMTutorial instance = null;

		public static bool isTutorial = false; // If true then tutorial Active
		/// <summary>
		/// Index of the step on screen, one of the tutorial constants below, or -1 when no step is
		/// showing.
		/// </summary>
		public static int tutorialID = -1;
		
		public static int tutorialWelcome 			= 0;
		public static int tutorialTakeCake 			= 1;
		public static int tutorialCreatePizza 		= 2;
		public static int tutorialBakePizza 		= 3;
		public static int tutorialBurnPizza 		= 4;
		public static int tutorialGivePizza 		= 5;
		public static int tutorialGiveJuice 		= 6;
		public static int tutorialTakeMoney 		= 7;
		public static int tutorialCompleted 		= 8;
        public static int tutorialCustomerTime      = 9;
        public static int tutorialUpgradeNagScreen  = 10;
        public static int tutorialPourTea           = 11;
        public static int tutorialGiveCookie        = 12;
		
		/// <summary>
		/// Sizes available, so every step id must stay below this value.
		/// </summary>
		public static int tutorialMax 				= 13;

		/// <summary>
		/// A flag per step; true means the step has not been completed yet. Every entry is false
		/// until Load or Reset fills the array.
		/// </summary>
		public static bool[] available = new bool[tutorialMax];

        /// <summary>
        /// Filled by the bake step with the place stores under the oven.
        /// </summary>
        public static BMPlaceStore[] moneySlots = null;
        /// <summary>
        /// Place stores under the moving plate, gathered in the bake step. The give-pizza step
        /// later picks the first one that holds a container as its origin.
        /// </summary>
        public static BMPlaceStore[] possibleDestinations = null;
		/// <summary>
		/// Drag endpoints for the current step; ClearTutorial sets both back to null.
		/// </summary>
		public static BMPlaceStore origin = null;
		public static BMPlaceStore destination = null;

		/// <summary>
		/// Registers this component as the scene's tutorial and resets the shared state, since the
		/// static fields may still hold a step from an earlier scene. Every pop-up field must be
		/// assigned, or ClearTutorial throws here.
		/// </summary>
		void Awake()
		{
			instance = this;

			welcomeDelay = 1.0f;

			ClearTutorial();
		}

		void Start()
		{
			// The welcome step starts only on level 0, and only while it is still marked
			// available.
			if (available[tutorialWelcome])
			{
				if (BMUserCareer.GetCurrentLevelID() == 0)
				{
					StartTutorial_Welcome();
				}
			}
		}
        
        void Update()
        {
			if (isTutorial)
			{
				// During the welcome step, gameplay keeps running for welcomeDelay seconds (1 s,
				// as set in Awake) before it is paused.
				if (tutorialID == tutorialWelcome)
				{
					if (welcomeDelay > 0.0f)
					{
						welcomeDelay -= Time.deltaTime;
					}
					else 
					{
						BMGameplayManager.pause = true;
					}
				}
			}
			else
			{
				// Play time counts only while no tutorial is shown and the game is not paused.
				if (!BMGameplayManager.pause)
				{
					BMUserCareer.totalGameplayTime += Time.deltaTime;
                
                    const float time = 60.0f * 15.0f; // In seconds.
					// After 900 s of counted play the counter restarts from zero. The reminder
					// appears only while equipment progress has not reached 1, so a fully upgraded
					// player never sees it.
					if (BMUserCareer.totalGameplayTime >= time)
					{
						BMUserCareer.totalGameplayTime = 0.0f;
						if (!Mathf.Approximately(BMUserCareer.GetEquipmentProgress(), 1.0f))
						{
							Start_UpgradeNagScreen();
						}
					}
				}
			}
        }

		/// <summary>
		/// Skip button. The branch is chosen before ClearTutorial resets tutorialID to -1. Skipping
		/// the welcome or the completed pop-up marks the whole first chain as done; skipping the
		/// upgrade reminder only closes it.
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
		}
	
		/// <summary>
		/// Continue button. From welcome it moves on to the take-cake step. From customer-time it
		/// clears that step's flag without saving and moves on to give-candy; the save happens when
		/// that next step is continued.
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
			else if (tutorialID == tutorialCompleted)
			{
				ClearTutorial();

				CompletedTutorial1();
			}
            else if (tutorialID == tutorialCustomerTime)
            {
                ClearTutorial();
                available[tutorialCustomerTime] = false;
                StartTutorial_GiveCandy();
            }
            else if (tutorialID == tutorialGiveCookie)
            {
                ClearTutorial();
                CompletedTutorial3();
            }
            else if (tutorialID == tutorialUpgradeNagScreen)
            {
                ClearTutorial();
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
        /// Unlike the other modal steps, this one does not set the pause flag itself. ClearTutorial
        /// still unpauses when it closes.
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

            // Rebuilt each time the step starts, so both arrays hold the current children of the
            // oven and of the moving plate.
            moneySlots = bakePizza_Oven.GetComponentsInChildren<BMPlaceStore>();
			possibleDestinations = bakePizza_Plate.GetComponentsInChildren<BMPlaceStore>();
		}
		
		/// <summary>
		/// Guarded by its flag, so the burn warning shows only until it has been dismissed once. It
		/// pauses gameplay until a button clears it.
		/// </summary>
		public void StartTutorial_BurnPizza()
		{
			if (!available[tutorialBurnPizza])
				return;
			
			BMGameplayManager.pause = true;

			burnPizza.SetActive(true);
			
			tutorialID = tutorialBurnPizza;
			
			isTutorial = true;
		}
		
		public void StartTutorial_GivePizza()
		{
			givePizza.SetActive(true);

			tutorialID = tutorialGivePizza;
			
			isTutorial = true;

            // Needs StartTutorial_BakePizza to have run first, since possibleDestinations is set
            // only there. The result is null if no slot holds a container.
            origin = possibleDestinations.FirstOrDefault(x => x.GetContainer() != null);

			// Targets the customer at index 1, so the list must hold at least two entries, and the
			// second one must be set.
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
			
			// Juice goes to the customer at index 0.
			destination = customerManager.GetCustomerList()[0].placeStore;
		}
        
        /// <summary>
        /// Shares the juice store as origin with the give-juice step but does not set a
        /// destination.
        /// </summary>
        public void StartTutorial_PourJuice()
        {
            juicePour.SetActive(true);
            tutorialID = tutorialPourTea;
            isTutorial = true;
            origin = giveJuice_Juice;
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
        /// Hides the customer-time pop-up and makes sure the candy source is visible, holds at
        /// least one item and has an ingredient instance. It then points the hand animation at the
        /// waiting customer chosen below.
        /// </summary>
        public void StartTutorial_GiveCandy()
        {
            customerTime.SetActive(false);
            
            giveCandy_tut.SetActive(true);
            
            if (giveCandy_source.counter < 1)
            {
                giveCandy_source.counter = 1;
            }
            giveCandy_source.gameObject.SetActive(true);
            
            if (!giveCandy_source.GetContainer())
            {
                // Creates a new ingredient instance only when the source holds none.
                giveCandy_source.SetContainer(Instantiate(giveCandy_source.ingredient));
            }
            
            origin = giveCandy_source;
            
            IEnumerable<BMCustomer> notNullCustomers = customerManager.GetCustomerList().Where(customer => customer != null);
            IEnumerable<BMCustomer> notMovingCustomers = notNullCustomers.Where(customer => customer.isMoving == false);
            // The lowest waitingTime wins. First throws if every customer is null or moving, so
            // this step needs at least one present customer who is standing still.
            var firstCustomer = notMovingCustomers.OrderBy(x => x.waitingTime).First();
            destination = firstCustomer.placeStore;
            
            // The hand loop runs until ClearTutorial stops all coroutines.
            StartCoroutine(GiveCandy_tut_moveToCustomer(candyGiveAnimator.transform, destination.transform.position));

            tutorialID = tutorialGiveCookie;
            isTutorial = true;
        }
        
        /// <summary>
        /// Repeatedly slides the hand from its starting position towards the customer with
        /// SmoothDamp, using a one-second smooth time. Once the hand is within 0.1 units (squared
        /// distance 0.01), it snaps back and starts over. The loop never ends on its own.
        /// </summary>
        System.Collections.IEnumerator GiveCandy_tut_moveToCustomer(Transform hand, Vector3 customerPos)
        {
            Vector3 handStartPos = hand.position;
            Vector3 handVelocity = Vector3.zero;
            
            while (true)
            {
                handVelocity = Vector3.zero;
                hand.position = handStartPos;
                while ((customerPos - hand.position).sqrMagnitude > 0.01f)
                {
                    hand.position = Vector3.SmoothDamp(hand.position, customerPos, ref handVelocity, 1.0f);
                    yield return new WaitForEndOfFrame();
                }
                yield return new WaitForEndOfFrame();
            }
        }
        
		/// <summary>
		/// Marks the whole first tutorial chain as seen, including the pour step. The burn,
		/// customer-time, upgrade-reminder and cookie flags are left untouched.
		/// </summary>
		public void CompletedTutorial1()
		{
			available[tutorialWelcome] 		= false;
			available[tutorialTakeCake] 	= false;
			available[tutorialCreatePizza] 	= false;
			available[tutorialBakePizza] 	= false;
			available[tutorialGivePizza] 	= false;
			available[tutorialGiveJuice] 	= false;
			available[tutorialTakeMoney] 	= false;
			available[tutorialCompleted] 	= false;
            available[tutorialPourTea] 	= false;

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
        
		public static BMTutorial GetInstance()
		{
			return instance;
		}
		
		public static void Initialize()
		{
		}
		
        // to hide all Tutorial pop-up's
		public void ClearTutorial()
		{
			// Closing one of the listed steps resumes gameplay; for any other step the pause flag
			// is left as it is.
			bool active = (tutorialID == tutorialWelcome) || 
                          (tutorialID == tutorialCompleted) || 
                          (tutorialID == tutorialBurnPizza) ||
                          (tutorialID == tutorialCustomerTime) ||
                          (tutorialID == tutorialUpgradeNagScreen) ||
                          (tutorialID == tutorialGiveCookie);

			if (active)
				BMGameplayManager.pause = false;
			
            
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
            loadingWheelTea.SetActive(false);
            juicePour.SetActive(false);
            upgradeNagScreen.SetActive(false);
            giveCandy_tut.SetActive(false);

            // Ends the give-candy hand animation, along with any other coroutine on this
            // component.
            StopAllCoroutines();
			
			
            // reset
			tutorialID = -1;
			
			isTutorial = false;

			// limits for tutorial
			origin 		= null;
			destination = null;
		}
		
        // set all tutorials as available
		public static void Reset()
		{
			for (int i=0; i<available.Length; i++)
			{
				available[i] = true;
			}
		}
		
        // get from PlayerPrefs
		public static void Load()
		{
			for (int i=0; i<available.Length; i++)
			{
				// Keys are numbered from 1, so step 0 is stored under suffix 1. A missing key
				// defaults to 1, which means the step is still available.
				available[i] = PlayerPrefs.GetInt("SM_TutorialAvailable_"+(i+1), 1) == 1 ? true : false;
			}
		}
		
        // save to PlayerPrefs
		public static void Save()
		{
			for (int i=0; i<available.Length; i++)
			{
				// Writes every flag under the same 1-based keys that Load reads: 1 for available,
				// 0 for done.
				PlayerPrefs.SetInt("SM_TutorialAvailable_"+(i+1), available[i] ? 1 : 0);
			}
		}
    }
}
