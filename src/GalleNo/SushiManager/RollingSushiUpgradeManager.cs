/*
 * Sets the sushi roller's animation speed from its equipment upgrade level, so higher levels
 * finish the roll sooner.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    //Upgrade Sushi Roller. When sushiRoller is upgraded, prepare animation becomes faster.
    public class RollingSushiUpgradeManager : MonoBehaviour
    {
        //This functon called at first frame.
        private void Start()
        {
            Animator animator = GetComponent<Animator>();

            int currentLevel = BMUserCareer.equipment[BMEquipmentParam.eSushiRoller].GetCurrentLevel();

            switch (currentLevel)
            {
                case 1:
                    // animator.speed is the reciprocal of the prepare time, so a time of 2 gives
                    // 0.5, and a clip authored at one second then lasts two.
                    animator.speed = 1 / BMUserCareer.sushiPrepareTime1;
                    break;
                case 2:
                    animator.speed = 1 / BMUserCareer.sushiPrepareTime2;
                    break;
                case 3:
                    animator.speed = 1 / BMUserCareer.sushiPrepareTime3;
                    break;
                // Levels outside 1 to 3 fall back to the level 1 time.
                default:
                    animator.speed = 1 / BMUserCareer.sushiPrepareTime1;
                    break;
            }
        }

    }
}
