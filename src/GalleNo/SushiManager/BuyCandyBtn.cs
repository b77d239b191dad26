/*
 * Button that buys one candy at BMUserCareer.candyCost, raising candyCurrNum and taking money from
 * UserCareer, then shows the count as active children of fillBar. On Awake and after each
 * purchase, the button becomes non-interactable once the count reaches candyMaxNum or the cost
 * exceeds current money; nothing here turns it back on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
	[RequireComponent(typeof(UnityEngine.UI.Button))]
	public class BuyCandyBtn : MonoBehaviour
	{
		public Transform fillBar;
        public UnityEngine.UI.Text priceText;

		//---------------------------------------------------------------- AWAKE ---
		public void Awake()
		{
            priceText.text = BMUserCareer.candyCost.ToString();
            CheckIfMaximum();
			UpdateBar();
		}
		//-------------------------------------------------- BUTTONS/FUNCTIONS -----
		public void BuyCandy()
		{
            BMSoundManager.PlaySound("menu1");
            BMUserCareer.candyCurrNum ++;
            UserCareer.Instance.TakeMoney(BMUserCareer.candyCost);
			CheckIfMaximum();
			UpdateBar();
		}
		//------------------------------------------------------------- HELPERS -----
		private bool CheckIfMaximum()
		{
			if (BMUserCareer.candyCurrNum >= BMUserCareer.candyMaxNum || BMUserCareer.candyCost > UserCareer.Instance.Money)
			{
				GetComponent<Button>().interactable = false;
				return true;
			}
			return false;
		}

		private void UpdateBar()
		{
            for (int i = 0; i < fillBar.childCount; i++)
            {
                // Child i is shown when the count exceeds i, so a count of 2 shows children 0 and
                // 1.
                bool state = BMUserCareer.candyCurrNum > i;
                fillBar.GetChild(i).gameObject.SetActive(state);
            }
		}
	}
}
