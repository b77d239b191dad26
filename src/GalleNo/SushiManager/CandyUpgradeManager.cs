using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    //When player upgrade candy, there are more option he can put on the table.
    public class CandyUpgradeManager : MonoBehaviour
    {

        public GameObject[] candyList;

        //Called at first frame
        private void Awake()
        {
            // candyList needs at least candyMaxNum entries; the first candyCurrNum are shown, e.g.
            // 2 of 4.
            for (int i = 0; i < BMUserCareer.candyMaxNum; i++)
            {
                if(i < BMUserCareer.candyCurrNum)
                {
                    candyList[i].SetActive(true);
                }
                else
                {
                    candyList[i].SetActive(false);
                }
            }
        }
    }
}
