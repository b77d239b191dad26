/*
 * On Awake, shows as many candy objects as the career candy count and hides the rest. The optional
 * plate is shown only when at least one candy is owned.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
    public class CandyUpgradeManager : MonoBehaviour
    {
        public GameObject[] candyList;
        public SpriteRenderer plate;

        void Awake()
        {
            for (int i = 0; i < candyList.Length; i++)
            {
                if (i < BMUserCareer.candyCurrNum)
                {
                    candyList[i].SetActive(true);
                }
                else
                {
                    candyList[i].SetActive(false);
                }
            }
            if (plate != null)
                plate.enabled = (BMUserCareer.candyCurrNum > 0);
        }
    }
}
