/*
 * A numeric console. Digit presses sent to AddValue build a three-digit code, and CheckCode
 * matches it against fixed values to add money, open levels, unlock equipment, open info popups,
 * jump to the congratulations scene or reset the career. Awake loads the menu bar on top and sets
 * the main menu as the parent scene. Start clears any partial entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.BurgerManager
{
    public class BMConsoleScreen : UIScreen
    {
        // code text field
        public Text codeText;

        // current value index
        private int counter = 0;

        // current code
        private int code = 0;

        void Awake()
        {
            // Loaded additively, so the menu bar scene sits alongside this one instead of
            // replacing it.
            SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);

            UIScreen.ParentScene = BMScenesList.MainMenu;
            UIScreen.CurrentScreen = this;
        }

        public override void Start()
        {
            base.Start();

            // Each start begins with an empty entry and a digit count of zero.
            counter = code = 0;
            codeText.text = string.Empty;
        }

        /// <summary>
        /// A code that matches none of the branches does nothing; the entry is still cleared by
        /// AddValue afterwards.
        /// </summary>
        private void CheckCode()
        {
            if(code == 100)
            {
                // Codes 100, 101 and 102 add 100, 1000 and 10000 money; code 106 adds 1000000.
                UserCareer.Instance.AddMoney(100.0f);
            }
            else if(code == 101)
            {
                UserCareer.Instance.AddMoney(1000.0f);
            }
            else if(code == 102)
            {
                UserCareer.Instance.AddMoney(10000.0f);
            }
            else if(code == 103)
            {
                // Code 103 unlocks every locked equipment entry (level below 0) at level 0, marks
                // every level available, then calls CheckUnlockEquipment.
                int equipmentNum = BMUserCareer.equipment.Length;
                for(int i = 0; i < equipmentNum; i++)
                {
                    if(BMUserCareer.equipment[i].GetCurrentLevel() < 0)
                        BMUserCareer.equipment[i].Unlock(0);
                }

                int levelNum = BMUserCareer.levelInfo.Length;
                for(int i = 0; i < levelNum; i++)
                {
                    BMUserCareer.levelInfo[i].available = true;
                }

                BMUserCareer.CheckUnlockEquipment();
            }
            else if(code == 104)
            {
                // Code 104 opens all levels without touching the equipment levels.
                int levelNum = BMUserCareer.levelInfo.Length;
                for(int i = 0; i < levelNum; i++)
                {
                    BMUserCareer.levelInfo[i].available = true;
                }

                BMUserCareer.CheckUnlockEquipment();
            }
            else if(code == 105)
            {
                int levelNum = BMUserCareer.levelInfo.Length;
                for(int i = 0; i < levelNum; i++)
                {
                    // Code 105 opens only the first unavailable level in array order; the break
                    // stops after one.
                    if(BMUserCareer.levelInfo[i].available == false)
                    {
                        BMUserCareer.levelInfo[i].available = true;
                        break;
                    }
                }

                BMUserCareer.CheckUnlockEquipment();
            }
            else if(code == 106)
            {
                UserCareer.Instance.AddMoney(1000000.0f);
            }
            else if(code == 200)
            {
                // Codes 200–204 and 206 prepare BMInfoScreen with a specific topic first, then
                // load the InfoPopup scene additively on top.
                BMInfoScreen.InitOven();
                SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
            }
            else if(code == 201)
            {
                BMInfoScreen.InitPlate();
                SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
            }
            else if(code == 202)
            {
                BMInfoScreen.InitBeefBuy();
                SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
            }
            else if(code == 203)
            {
                BMInfoScreen.InitDecoration();
                SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
            }
            else if(code == 204)
            {
                BMInfoScreen.InitRollBuy();
                SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
            }
            else if(code == 205)
            {
                BMSoundManager.PlaySound("menu1");
                // Code 205 sets EmptyScene as the parent before the single-mode load of the
                // congratulations scene.
                ParentScene = BMScenesList.EmptyScene;
                SceneManager.LoadScene(BMScenesList.Congratulations, LoadSceneMode.Single);
            }
            else if(code == 206)
            {
                BMInfoScreen.InitCheeseBuy();
                SceneManager.LoadScene(BMScenesList.InfoPopup, LoadSceneMode.Additive);
            }
            else if(code == 999)
            {
                // Code 999 resets the career.
                BMUserCareer.Reset();
            }
        }	

        /// <summary>
        /// Shifts the code one decimal place per digit after the first. Pressing 1, 0, 5 gives 1,
        /// 10, 105 and then runs the check. A leading 0 yields a two-digit value: 0, 4, 2 gives 42,
        /// which matches no code.
        /// </summary>
        public void AddValue(int value)
        {
            if(counter > 0) code *= 10;
            code += value;
            // The partial code is echoed after each press.
            codeText.text = "" + code;
            counter++;
            if(counter >= 3)
            {
                CheckCode();
                // The entry is cleared after every third digit, whether or not the code matched.
                counter = code = 0;
                codeText.text = string.Empty;
            }
        }
    }
}
