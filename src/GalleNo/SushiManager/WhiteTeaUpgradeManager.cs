/*
 * Sets how fast the white tea machine prepares from its equipment upgrade level. It turns the
 * level's prepare time into a rate on the Tea component and then pushes that rate to the pour
 * animation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    //Upgrade White Tea, so it can prepare faster
    public class WhiteTeaUpgradeManager : MonoBehaviour
    {
        // Use this for initialization
        public void Start()
        {
            Tea tea = GetComponent<Tea>();
            int currentLevel = BMUserCareer.equipment[BMEquipmentParam.eWhiteTea].GetCurrentLevel();
            switch (currentLevel)
            {
                case 1:
                    // The rate is the reciprocal of the time, so a prepare time of 5 gives 0.2.
                    tea.prepareSpeed = 1 / BMUserCareer.teaPrepareTime1;
                    break;
                case 2:
                    tea.prepareSpeed = 1 / BMUserCareer.teaPrepareTime2;
                    break;
                case 3:
                    tea.prepareSpeed = 1 / BMUserCareer.teaPrepareTime3;
                    break;
                // Any level outside 1 to 3, such as 0, uses the level 1 time.
                default:
                    tea.prepareSpeed = 1 / BMUserCareer.teaPrepareTime1;
                    break;
            }
            // Must follow the assignment, so the animator reads the new rate.
            tea.updatePourAnimSpeed();
        }
    }
}
