/*
 * Shows the drink device variant that matches the owned equipment level and sets the preparation
 * speed of every DrinkDevice beneath it. Awake hides all variants first, so Start leaves at most
 * one active. A negative level leaves all of them hidden.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
    public class DrinkDeviceUpgradeManager : MonoBehaviour
    {
        public GameObject[] Devices;
        public BMEquipmentParam.EquipmentId Equipment;

        void Awake()
        {
            for (int i = 0; i < Devices.Length; i++)
                Devices[i].SetActive(false);
        }

        // Use this for initialization
        void Start()
        {
            if (Devices.Length > 0)
            {
                int mlvl = BMUserCareer.equipment[(int)Equipment].GetCurrentLevel();
                if (mlvl >= 0)
                {
                    // Levels above the last variant reuse the last one; for example, level 5 with
                    // three variants picks index 2.
                    int lvl = Mathf.Min(Mathf.Max(mlvl, 0), Devices.Length - 1);
                    GameObject device = Devices[lvl];
                    device.SetActive(true);
                    SetPrepareSpeed(device.GetComponentsInChildren<DrinkDevice>(), mlvl);
                }
            }
        }

        private void SetPrepareSpeed(DrinkDevice[] devices, int level)
        {
            // Level 0, and any level other than 1 to 3, keeps the first prepare time.
            float value = BMUserCareer.DrinkDevice_PrepareTime1;
            switch (level)
            {
                case 1: value = BMUserCareer.DrinkDevice_PrepareTime2; break;
                case 2: value = BMUserCareer.DrinkDevice_PrepareTime3; break;
                case 3: value = BMUserCareer.DrinkDevice_PrepareTime4; break;
            }

            for (int i = 0; i < devices.Length; i++)
            {
                DrinkDevice device = devices[i];
                // The speed is the reciprocal of the prepare time, so a time of 4 gives a speed of
                // 0.25.
                device.prepareSpeed = 1f / value;
            }
        }
    }
}
