/*
 * Shows the one cola machine variant that matches the player's cola equipment level, after hiding
 * all of them.
 */
using UnityEngine;

namespace GalleNo.BurgerManager
{
    public class BMColaUpgradeManager : MonoBehaviour
    {

        public GameObject[] juice;

        void Awake()
        {
            for (int i = 0; i < juice.Length; i++)
            {
                juice[i].SetActive(false);
            }
        }

        // Use this for initialization
        void Start()
        {
            int num = BMUserCareer.equipment[BMEquipmentParam.eCola].GetCurrentLevel();
            // A level below 0 leaves every variant hidden.
            if (num >= 0)
            {
                juice[num].SetActive(true);
            }
         }
    }
}
