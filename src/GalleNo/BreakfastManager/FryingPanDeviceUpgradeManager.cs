/*
 * Activates each frying pan whose index is at most the owned frying pan level and hides the rest.
 * For example, level 1 leaves pans 0 and 1 active, and level -1 hides them all.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
    public class FryingPanDeviceUpgradeManager : MonoBehaviour
    {
        public GameObject[] Devices;

        // Use this for initialization
        void Start()
        {
            int lvl = BMUserCareer.equipment[(int)BMEquipmentParam.EquipmentId.DeviceFryingPan].GetCurrentLevel();
            for (int i = 0; i < Devices.Length; i++)
            {
                FryingPanDevice device = Devices[i].GetComponent<FryingPanDevice>();
                device.gameObject.SetActive(i <= lvl);
            }
        }
    }
}
