/*
 * Configures the deep fryer area from career levels. The fryer-count level decides how many plates
 * are active, their cooking speed and the body's upgrade. The oven decoration level picks the door
 * sprites for each plate.
 */
using UnityEngine;

namespace GalleNo.BurgerManager
{
    public class BMDeepFryerUpgradeManager : MonoBehaviour
    {
        public GameObject body;
		public GameObject[] ovenPlate;
		public Sprite[] doorClose;
		public Sprite[] doorOpen;

        // Use this for initialization
        void Start ()
		{
			int numOvens = BMUserCareer.equipment[BMEquipmentParam.eDeepFryerNum].GetCurrentLevel();
			int ovenType = BMUserCareer.decorationUpgrade[BMDecorationParam.eOven].GetCurrentLevel();
			for (int i = 0; i < ovenPlate.Length; i++) {
				BMDeepFryer oven = ovenPlate[i].GetComponent<BMDeepFryer >();
                SetPrepareSpeed(oven, numOvens);
                // A level below 0 keeps each fryer's existing door sprites.
                if (ovenType >= 0) {
					oven.closeDoor = doorClose [ovenType];
					oven.openDoor = doorOpen [ovenType];
				}
				// Plates 0 through numOvens stay active, e.g. level 1 keeps two plates and
				// disables the rest.
				if (i > numOvens) {
					ovenPlate [i].SetActive (false);
				} else {
					ovenPlate [i].SetActive (true);
				}
			}
			SetUpgrade (body, numOvens);
		}


        /// <summary>
        /// Levels 1 to 3 use the second to fourth prepare times; 0, negative or higher levels fall
        /// back to the base time. Speed is the reciprocal, so a longer time cooks more slowly.
        /// </summary>
        void SetPrepareSpeed(BMDeepFryer ovenTemp, int num)
        {
            switch (num)
            {
                case 1:
                    ovenTemp.prepareSpeed = 1 / BMUserCareer.deepFryerPrepareTime2;
                    break;
                case 2:
                    ovenTemp.prepareSpeed = 1 / BMUserCareer.deepFryerPrepareTime3;
                    break;
                case 3:
                    ovenTemp.prepareSpeed = 1 / BMUserCareer.deepFryerPrepareTime4;
                    break;
                default:
                    ovenTemp.prepareSpeed = 1 / BMUserCareer.deepFryerPrepareTime;
                    break;
            }
            UnityEngine.Debug.LogFormat("Deep Fryier: {0} prepareSpeed {1}", ovenTemp.gameObject.name, ovenTemp.prepareSpeed);

        }


        void SetUpgrade(GameObject obj, int upgrade) {
			BMKitchenUpgrade ku = obj.GetComponent<BMKitchenUpgrade> ();
			if (ku != null) {
				ku.SetUpgrade (upgrade);
			}
		}
    }
}
