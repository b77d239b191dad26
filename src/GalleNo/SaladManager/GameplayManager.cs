/*
 * Runs one level of play: it zeroes the score counters on load, starts the gameplay music and
 * tutorials, and reads the time limit from LevelManager's current level. A per-frame loop then
 * adds to level time, detects the end of the level and steps through a timed exit. Other
 * components report progress through AddMoney, AddTipMoney, InitializeCustomers and
 * CustomerCompleted, and read it back through the getters. After the level ends, the exit runs on
 * m_ExitDelay: fireworks at two seconds if the first star score was reached, table money collected
 * at four, and the score scene loaded at five.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalleNo.SaladManager
{
    public class GameplayManager : MonoBehaviour
    {
        /// <summary>The instance</summary>
        public static GameplayManager Instance { get; private set; }

        /// <summary>
        /// When true, Update returns at once, so level time, the end-of-level checks and the
        /// fireworks all freeze.
        /// </summary>
        public bool IsPause;

        /// <summary>
        /// Set in Update once the level ends and not cleared there; while it is set, the unlock
        /// sound is not played.
        /// </summary>
        public bool IsEndLevel;
        public float Money;
        public float TipMoney;
        /// <summary>
        /// Total customers for the level, set by InitializeCustomers; Update treats the level as
        /// finished once CustomersComplete reaches it.
        /// </summary>
        public int Customers;
        public int CustomersComplete;
        /// <summary>
        /// Seconds played, counted only while customers remain and no tutorial is active; compared
        /// with MaxLevelTime, which Start copies from the level descriptor.
        /// </summary>
        public float LevelTime;
        public float MaxLevelTime;
        /// <summary>
        /// Parent object whose children are revealed one by one after a winning level ends; when
        /// null, all firework handling is skipped.
        /// </summary>
        public GameObject Fireworks;

        private GameObject[] m_FireworksList;
        
        public AudioSource ObjectUnlockAudio;

        public GameObject MoneyTextFlyoutPrefab;

        private float m_FireworksDelay;

        public GameplayManager()
        {
            Instance = this;
        }

        private void Awake()
        {
            Instance = this;

            // Clears the per-level counters so each scene load starts from zero.
            this.IsEndLevel = false;
            this.Money = 0f;
            this.TipMoney = 0f;
            this.Customers = 0;
            this.CustomersComplete = 0;
            this.LevelTime = 0f;
            this.m_ExitDelay = 0f;

            if (this.Fireworks != null)
            {
                this.Fireworks.SetActive(false);
            }
        }

        private void Start()
        {
            BMSoundManager.StopMusic();
            BMSoundManager.PlayMusic("gameplay_01");
            // Requires LevelManager to have a current level selected through PlayLevel;
            // MaxLevelTime comes from it, and its StarScoreValue1 is read again when the level
            // ends.
            this.m_LevelDescriptor = LevelManager.Instance.CurrentLevel;
            this.MaxLevelTime = this.m_LevelDescriptor.LevelTime;

            if (this.Fireworks != null)
            {
                // Caches and hides every child so Update can switch them on one at a time.
                var count = this.Fireworks.transform.childCount;
                this.m_FireworksList = new GameObject[count];

                for (int i = 0; i < count; i++)
                {
                    this.m_FireworksList[i] = this.Fireworks.transform.GetChild(i).gameObject;
                    this.m_FireworksList[i].SetActive(false);
                }
            }


            LevelManager.Instance.MarkAsDiscovered();

            TutorialsList.LoadPreferences();
            TutorialSystem.Instance.LoadPreferences();
            // The vegetable salad sequence takes priority; the fruit salad tutorial runs only when
            // the first sequence can't.
            if (TutorialsList.CreateVegetableSalad.CanExecute)
            {
                TutorialSystem.Instance.ExecuteTutorialsSequence(new[]
                {
                    TutorialsList.CreateVegetableSalad,
                    TutorialsList.CreateYoghurt,
                    TutorialsList.CallCustomerButtonTutorial,
                });
            }
            else if (TutorialsList.CreateFruitSalad.CanExecute)
            {
                TutorialSystem.Instance.ExecuteTutorialsSequence(new[]
                {
                    TutorialsList.CreateFruitSalad,
                });
            }

            CustomerManager.Instance.PlayLevel();
        }

        /// <summary>
        /// Exit timeline in seconds of m_ExitDelay after the level ends: fireworks, then table
        /// money collection, then the score scene.
        /// </summary>
        public const float ExitDelayValue = 2f;
        public const float ExitDelayClearMoney = 4f;
        public const float ExitDelayLoadNextScene = 5f;
        
        private float m_ExitDelay;

        private bool m_ClearMoney = false;

        /// <summary>
        /// Set by other code to request the unlock sound; Update plays it once on the next unpaused
        /// frame and clears it, but only while the level is still running.
        /// </summary>
        public bool CanPlayItemDiscoveredSound = false;

        private LevelDescriptor m_LevelDescriptor;

        private void Update()
        {
            if (this.IsPause)
            {
                return;
            }

            if (this.CanPlayItemDiscoveredSound && this.IsEndLevel == false)
            {
                this.CanPlayItemDiscoveredSound = false;
                this.ObjectUnlockAudio.Play();
            }

            // While Customers is still zero both counters match, so the level counts as ended
            // until InitializeCustomers sets a positive total.
            if (this.CustomersComplete < this.Customers)
            {
                if (TutorialSystem.Instance.IsTutorialActive == false)
                {
                    this.LevelTime += Time.deltaTime;
                }
            }
            else if (this.CustomersComplete >= this.Customers)
            {
                var countdownSounds = BMSoundManager.GetSound("countdown");
                if (countdownSounds != null)
                {
                    countdownSounds.Stop();
                }
            }

            // The level ends when every customer is served or the time limit is reached; from then
            // on m_ExitDelay grows on each unpaused frame.
            if (this.CustomersComplete >= this.Customers || this.LevelTime >= this.MaxLevelTime)
            {
                this.IsEndLevel = true;

                this.m_ExitDelay += Time.deltaTime;

                if (this.Fireworks != null && this.Money >= this.m_LevelDescriptor.StarScoreValue1 && this.m_ExitDelay >= ExitDelayValue && this.Fireworks.activeSelf == false)
                {
                    this.Fireworks.SetActive(true);
                }

                // Because of the else-if, the scene load happens on a later frame than the money
                // collection, even if one long frame passes both thresholds.
                if (!this.m_ClearMoney && this.m_ExitDelay >= ExitDelayClearMoney)
                {
                    this.m_ClearMoney = true;

                    var manager = CustomerManager.Instance;
                    manager.AcquireMoneyFromTable();
                }
                else if (this.m_ClearMoney && this.m_ExitDelay >= ExitDelayLoadNextScene)
                {
                    // Tutorial progress is saved only when the final money reaches the first star
                    // threshold.
                    if (this.Money >= this.m_LevelDescriptor.StarScoreValue1)
                    {
                        TutorialSystem.Instance.SavePreferences();
                        TutorialsList.SavePreferences();
                    }
                    
                    this.m_ExitDelay = 0f;

                    SceneManager.LoadScene(BMScenesList.Score, LoadSceneMode.Single);
                }
            }
            // Every 0.2 to 0.5 seconds one more inactive firework child is switched on, in child
            // order; once all are active nothing further happens.
            if (this.Fireworks != null && this.Fireworks.activeSelf)
            {
                this.m_FireworksDelay -= Time.deltaTime;
                if (this.m_FireworksDelay <= 0f)
                {
                    this.m_FireworksDelay = UnityEngine.Random.Range(0.2f, 0.5f);
                    for (int i = 0; i < this.m_FireworksList.Length; i++)
                    {
                        var item = this.m_FireworksList[i];
                        if (!item.activeSelf)
                        {
                            item.SetActive(true);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a signed amount and shows it as a flyout at site's position. Money is floored at
        /// zero, but the flyout shows the requested amount: with Money 3, AddMoney(-5, site) leaves
        /// Money at 0 and shows -5. A zero amount shows nothing; any other amount needs a non-null
        /// site.
        /// </summary>
        public void AddMoney(float money, GameObject site)
        {
            // Make sure that money is not negative.
            this.Money = Mathf.Max(this.Money + money, 0f);

            if (money < 0f || money > 0)
            {
                var flyout = Instantiate(this.MoneyTextFlyoutPrefab);
                var moneyTextFlyout = flyout.GetComponent<MoneyTextFlyout>();
                moneyTextFlyout.Value = money;
                flyout.transform.position = site.transform.position;
                flyout.SetActive(true);
            }
        }
        /// <summary>
        /// Same floor at zero as AddMoney, but no flyout is shown.
        /// </summary>
        public void AddTipMoney(float money)
        {
            // Make sure that money is not negative.
            this.TipMoney = Mathf.Max(this.TipMoney + money, 0f);
        }

        /// <summary>
        /// Also resets the completed count, so calling it mid-level restarts progress.
        /// </summary>
        public void InitializeCustomers(int customers)
        {
            this.Customers = customers;
            this.CustomersComplete = 0;
        }

        public void CustomerCompleted()
        {
            CustomersComplete++;
        }

        public float GetMoney()
        {
            return this.Money;
        }

        public float GetTipMoney()
        {
            return this.TipMoney;
        }

        public void Reset()
        {
            SceneManager.LoadScene(BMScenesList.Gameplay, LoadSceneMode.Single);
        }

        public int GetCustomersRemain()
        {
            // Clamped at zero, so completions beyond the total read as 0 remaining.
            return Mathf.Max(this.Customers - this.CustomersComplete, 0);
        }

        public int GetCustomers()
        {
            return this.Customers;
        }

        public int GetCustomersComplete()
        {
            return this.CustomersComplete;
        }

        public float GetLevelTime()
        {
            return this.LevelTime;
        }

        public float GetMaxLevelTime()
        {
            return this.MaxLevelTime;
        }

        /// <summary>
        /// Fraction of the time limit used: 15 of 60 seconds gives 0.25. It can go above 1, since
        /// LevelTime is not capped at MaxLevelTime.
        /// </summary>
        public float GetTimeProgress()
        {
            return this.LevelTime / this.MaxLevelTime;
        }
    }
}
