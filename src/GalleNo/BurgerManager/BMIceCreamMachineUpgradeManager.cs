/*
 * On Start, sets up the ice cream machine plates from the career. The eIceCreamNum equipment level
 * sets each plate's prepare speed, how many plates are shown and the body's BMKitchenUpgrade
 * level. The eOven decoration level picks the door sprites for every plate.
 */
using UnityEngine;

namespace GalleNo.BurgerManager
{
    public class BMIceCreamMachineUpgradeManager : MonoBehaviour
    {
        // body
        public GameObject body;

        // oven plate
        public GameObject[] ovenPlate;

        // close door sprite
        public Sprite[] doorClose;

        // open door sprite
        public Sprite[] doorOpen; 
        
        // Use this for initialization
        void Start()
        {
            int iceCreamNum = BMUserCareer.equipment[BMEquipmentParam.eIceCreamNum].GetCurrentLevel();
            int oven = BMUserCareer.decorationUpgrade[BMDecorationParam.eOven].GetCurrentLevel();
            int ovenPlateLength = ovenPlate.Length;
            for(int i = 0; i < ovenPlateLength; i++)
            {
                BMIceCreamMachine ovenTemp = ovenPlate[i].GetComponent<BMIceCreamMachine>();

                SetPrepareSpeed(ovenTemp, iceCreamNum);
                // Door sprites are assigned only when the oven level is 0 or more, and that level
                // is used directly as the sprite index.
                if(oven >= 0)
                {
                    ovenTemp.closeDoor = doorClose[oven];
                    ovenTemp.openDoor = doorOpen[oven];
                }

                // Plates 0 through the level are shown; for example, level 2 shows plates 0, 1 and
                // 2, and level -1 hides them all.
                if(i > iceCreamNum)
                {
                    ovenPlate[i].SetActive(false);
                }
                else
                {
                    ovenPlate[i].SetActive(true);
                }
            }
            SetUpgrade(body, iceCreamNum);
        }

		private void SetPrepareSpeed(BMIceCreamMachine ovenTemp, int num)
        {
            // Levels 1, 2 and 3 use prepare times 2, 3 and 4. Every other level, including 0 and
            // -1, uses time 1. The speed is the reciprocal, so a time of 4 gives 0.25.
            switch(num)
            {
                case 1:
                    ovenTemp.prepareSpeed = 1f / BMUserCareer.iceCreamMachinePrepareTime2;
                    break;
                case 2:
                    ovenTemp.prepareSpeed = 1f / BMUserCareer.iceCreamMachinePrepareTime3;
                    break;
                case 3:
                    ovenTemp.prepareSpeed = 1f / BMUserCareer.iceCreamMachinePrepareTime4;
                    break;
                default:
                    ovenTemp.prepareSpeed = 1f / BMUserCareer.iceCreamMachinePrepareTime1;
                    break;
            }
        }

        private void SetUpgrade(GameObject obj, int upgrade)
        {
            BMKitchenUpgrade u = obj.GetComponent<BMKitchenUpgrade>();
            // Objects without a BMKitchenUpgrade component are skipped.
            if(u != null)
                u.SetUpgrade(upgrade);
        }
    }
}
