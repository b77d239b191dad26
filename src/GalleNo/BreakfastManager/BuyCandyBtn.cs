/*
 * Drives a candy purchase button. It shows the candy price and turns on one child of the fill bar
 * for each candy already owned. Each purchase adds a candy and deducts its cost from the shared
 * money. The button then disables itself once the candy limit is reached or the price exceeds the
 * remaining money.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
    [RequireComponent(typeof(Button))]
    public class BuyCandyBtn : MonoBehaviour
    {
        public Transform fillBar;
        public Text priceText;

        public void Awake()
        {
            priceText.text = BMUserCareer.candyCost.ToString();
            CheckIfMaximum();
            UpdateBar();
        }

        public void BuyCandy()
        {
            GPGManager.CallAchivement("ACHIEVEMENT_ID_BUY_CANDY");
            BMSoundManager.PlaySound("menu1");
            BMUserCareer.candyCurrNum++;
            UserCareer.Instance.TakeMoney(BMUserCareer.candyCost);
            CheckIfMaximum();
            UpdateBar();
        }

        private bool CheckIfMaximum()
        {
            if (BMUserCareer.candyCurrNum >= BMUserCareer.candyMaxNum || BMUserCareer.candyCost > UserCareer.Instance.Money)
            {
                gameObject.GetComponent<Button>().interactable = false;
                return true;
            }
            return false;
        }

        private void UpdateBar()
        {
            Transform _currCandy = fillBar;
            for (int i = 0; i < fillBar.childCount; i++)
            {
                // Child i is shown while the count exceeds i, so with 2 candies children 0 and 1
                // are on and the rest are off.
                bool isOn = BMUserCareer.candyCurrNum > i;
                fillBar.GetChild(i).gameObject.SetActive(isOn);
            }
        }
    }
}
