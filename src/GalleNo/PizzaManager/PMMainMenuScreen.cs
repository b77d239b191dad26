/*
 * Runs the main menu scene. Awake loads the menu bar scene additively, sets the shared
 * UIScreen.ParentScene and starts the menu music. Start and every Update then mirror the
 * PMUserCareer upgrade progress and the new-unlock badge. Update also reads the shared
 * PMYesNoScreen state to save and quit, and it tracks taps in the screen corners for a hidden
 * sequence that loads the console scene. The buttons play a click and change scene, and Settings
 * hands control to a child screen that is told this screen is its parent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using GalleNo.Dispatcher;

namespace GalleNo.PizzaManager
{
	/// <summary>
	/// Main menu class.
	/// </summary>
    public class PMMainMenuScreen : UIScreen
	{
		public UIScreen	onBackScreen;
        public UIScreen settingsScreen;
		public Image	interiorUpgradeProgress;
		public Image	kitchenUpgradeProgress;
        public GameObject newIngredient;
        public Text playText;
        public Text foodUpgradesText;
        public Text interiorUpgradesText;
        public Text newIngredientText;
        public GameObject consoleButton;

        private bool touchDown;
        /// <summary>
        /// Corner ids of the taps matched so far against consoleStart; any tap that does not match
        /// clears it.
        /// </summary>
        private List<int> consoleTouch = new List<int>();
        /// <summary>
        /// Required corner order. GetTouchType returns 0 for the left edge (bottom or middle), 1
        /// for top-left, 2 for the right edge (bottom or middle) and 3 for top-right.
        /// </summary>
        private int[] consoleStart =
        {
            0, 2, 1, 3
        };

        private void Awake()
        {
            SceneManager.LoadScene(PMScenesList.MenuBar, LoadSceneMode.Additive);

            // When running inside the dispatcher, the parent scene is the dispatcher's select bar;
            // when standalone it is cleared.
            if (DispInit.IsAmalgamation)
            {
                UIScreen.ParentScene = DispLevels.SelectBar;
            }
            else
            {
                UIScreen.ParentScene = string.Empty;
            }

            PMSoundManager.PlayMusic("music_01");
            consoleButton.SetActive(false);
        }
        
        public override void Start()
        {
			base.Start();

            UIScreen.CurrentScreen = this;

            playText.text = PMLanguagePack.GetTranslatedString("TID_PLAY");
            foodUpgradesText.text = PMLanguagePack.GetTranslatedString("TID_FOOD_UPGRADES");
            interiorUpgradesText.text = PMLanguagePack.GetTranslatedString("TID_INTERIOR_UPGRADES");
            newIngredientText.text = PMLanguagePack.GetTranslatedString("TID_NEW");

            PMUserCareer.UpdateInteriorUpgrade();
            interiorUpgradeProgress.fillAmount = PMUserCareer.GetInteriorProgress();

            PMUserCareer.UpdateEquipmentUpgrade();
            kitchenUpgradeProgress.fillAmount = PMUserCareer.GetEquipmentProgress();

            if (PMUserCareer.newUnlockList.Count > 0)
            {
                newIngredient.SetActive(true);
            }
            else
            {
                newIngredient.SetActive(false);
            }
        }

        private void Update()
        {
            interiorUpgradeProgress.fillAmount = PMUserCareer.GetInteriorProgress();
            kitchenUpgradeProgress.fillAmount = PMUserCareer.GetEquipmentProgress();
            if (PMUserCareer.newUnlockList.Count > 0)
            {
                newIngredient.SetActive(true);
            } else
            {
                newIngredient.SetActive(false);
            }

            // The dialog answer is read only while this screen is enabled, and onBack disables the
            // screen when it opens the dialog. Reset clears the answer so it is handled once, and
            // the career is saved before quitting.
            if (IsEnable())
            {
            	if (PMYesNoScreen.GetState().Equals(PMYesNoScreen.stateYes))
            	{
                    PMUserCareer.Save();
            		PMApplicationData.Quit();
                    PMYesNoScreen.Reset();
            	}
            	else if (PMYesNoScreen.GetState().Equals(PMYesNoScreen.stateNo))
            	{
            		PMYesNoScreen.Reset();
            	}
            }

            // touchDown makes each touch count once: only the frame in which a first finger lands
            // adds an id, and lifting all fingers re-arms it.
            if (Input.touchCount > 0 && !touchDown)
            {
                int type = GetTouchType();
                Debug.Log("Console Add: " + type);
                // A tap outside the side bands breaks the sequence.
                if (type == -1)
                {
                    consoleTouch.Clear();
                }
                else
                {
                    consoleTouch.Add(type);
                    // Checks the list as a prefix of consoleStart. On a mismatch the whole list,
                    // including this tap, is dropped, so a wrong tap cannot begin a new attempt.
                    // For example, taps 0 then 0 give [0, 0]; index 1 expects 2, so the list
                    // empties.
                    for(int i = 0; i < consoleTouch.Count; i++)
                    {
                        if (i < consoleStart.Length)
                        {
                            if (consoleStart[i] != consoleTouch[i])
                            {
                                consoleTouch.Clear();
                                break;
                            }
                        }
                        else
                        {
                            consoleTouch.Clear();
                            break;
                        }
                    }

                    // All four taps matched, so the console opens and matching starts over.
                    if (consoleStart.Length == consoleTouch.Count)
                    {
                        Console();
                        consoleTouch.Clear();
                    }
                }
                touchDown = true;
            }
            else if (Input.touchCount == 0)
            {
                touchDown = false;
            }
        }

        /// <summary>
        /// Maps the first touch to a corner id using bands 20% of the screen width wide. For
        /// example, with width 1000 and height 600 the offset is 200, and a touch at (100, 500) is
        /// in the left band (0) and above 400, so it returns 1. A touch with x between the bands
        /// returns -1. A touch in a side band at middle height returns 0 or 2. The vertical band
        /// also uses the width-based offset, and y counts up from the bottom, as in Unity screen
        /// coordinates.
        /// </summary>
        private int GetTouchType()
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                Vector2 pos = touch.position;

                int offset = (int)(Screen.width * 0.2f);
                int id = -1;
                if (pos.x < offset)
                {
                    id = 0;
                }

                if (pos.x > Screen.width - offset)
                {
                    id = 2;
                }

                if (id < 0)
                {
                    return -1;
                }

                if (pos.y < offset)
                {
                    id = id + 0;
                } else if (pos.y > (Screen.height - offset))
                {
                    id = id + 1;
                }

                return id;
            }
            return -1;
        }

        public void PlayButton()
        {
            PMSoundManager.PlaySound("menu1");

            // Loads level select asynchronously, replacing this scene.
            SceneManager.LoadSceneAsync(PMScenesList.LevelSelect, LoadSceneMode.Single);
        }

        public void DecorationButton()
        {
            PMSoundManager.PlaySound("menu1");
            // Records this scene's name as the parent before the single-mode load replaces it, so
            // the next screen can return here.
            UIScreen.ParentScene = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(PMScenesList.Decoration, LoadSceneMode.Single);
        }

        public void KitchenButton()
        {
            PMSoundManager.PlaySound("menu1");
            UIScreen.ParentScene = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(PMScenesList.FoodUpgrade, LoadSceneMode.Single);
        }

        public void Console()
        {
            PMSoundManager.PlaySound("menu1");
            SceneManager.LoadScene(PMScenesList.Console, LoadSceneMode.Single);
        }

        public void Settings()
        {
            PMSoundManager.PlaySound("menu1");
            PMSoundManager.PlaySound("screen_open");

            // This screen is disabled and recorded as the settings screen's parent, so the
            // settings screen's back handling can re-enable it.
            DisableScreen();
            settingsScreen.ShowScreen();
            settingsScreen.EnableScreen();
            settingsScreen.ParentScreen = this;
        }

        public override void onBack()
        {
            // Inside the dispatcher, back does nothing beyond the base handling. Standalone, it
            // asks for confirmation before quitting, and Update handles the answer.
            base.onBack();

            if (Dispatcher.DispInit.IsAmalgamation)
            {
                return;
            }

            UIScreen.CurrentScreen = this;
            PMYesNoScreen.SetText(PMLanguagePack.GetTranslatedString("TID_SURE_EXIT"));

            SceneManager.LoadScene(PMScenesList.YesNo, LoadSceneMode.Additive);
            DisableScreen();
        }
	}
}
