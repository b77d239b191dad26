/*
 * Awake hides every toaster group. Start then shows the group matching the owned toaster level,
 * clamped to the last group. Each ToasterDevice inside it gets a prepare speed for that level and
 * a shared burn speed. A negative level leaves all groups hidden.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
    public class ToasterDeviceUpgradeManager : MonoBehaviour
    {
        public GameObject[] Toasters;
        public GameObject[] Plates;

        void Awake()
        {
            for (int i = 0; i < Toasters.Length; i++)
                Toasters[i].SetActive(false);
        }

        // Use this for initialization
        void Start()
        {
            if (Toasters.Length > 0)
            {
                int mlvl = BMUserCareer.equipment[(int)BMEquipmentParam.EquipmentId.DeviceToaster].GetCurrentLevel();
                if (mlvl >= 0)
                {
                    int lvl = Mathf.Min(Mathf.Max(mlvl, 0), Toasters.Length - 1);
                    GameObject device = Toasters[lvl];
                    device.SetActive(true);
                    foreach (var td in device.GetComponentsInChildren<ToasterDevice>())
                    {
                        SetPrepareSpeed(td, mlvl);
                    }
                }
            }
        }

        private void SetPrepareSpeed(ToasterDevice device, int level)
        {
            // Level 0, and levels other than 1 to 3, keep the first prepare time. The speed is its
            // reciprocal, so a time of 5 gives 0.2.
            float value = BMUserCareer.Toaster_PrepareTime1;
            switch (level)
            {
                case 1: value = BMUserCareer.Toaster_PrepareTime2; break;
                case 2: value = BMUserCareer.Toaster_PrepareTime3; break;
                case 3: value = BMUserCareer.Toaster_PrepareTime4; break;
            }

            device.prepareSpeed = 1f / value;

            // A burn time of zero or less gives a burn speed of 0 instead of dividing by it.
            if (BMUserCareer.Toaster_BurnTime > 0f)
            {
                device.burnSpeed = 1f / BMUserCareer.Toaster_BurnTime;
            }
            else
                device.burnSpeed = 0f;
        }
    }
}
