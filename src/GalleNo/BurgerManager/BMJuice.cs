/*
 * Shows juice_anim only while the inherited prepareValue is strictly between 0 and 1; it is hidden
 * on Awake and once prepareValue reaches 1.
 */
using UnityEngine;

namespace GalleNo.BurgerManager
{
	public class BMJuice : BMPlaceStore 
	{
		public GameObject juice_anim;

		void Awake()
		{
			juice_anim.SetActive(false);
	    }


	    void Update() {
	        if (juice_anim.activeSelf && prepareValue >= 1.0f) {
				juice_anim.SetActive(false);
			} else if (!juice_anim.activeSelf && prepareValue < 1.0f && prepareValue > 0.0f) {
				juice_anim.SetActive(true);
			}
		}
	}
}
