/*
 * Shows a customer's remaining time as a fill bar whose colour blends from red when empty to green
 * when full.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BurgerManager {
	public class BMCustomerTimer : MonoBehaviour {

		public Image timeProgress;
		public static float tipLevel = 0.25f;
		public static Color green = new Color (0, 1, 0.5f, 1);
		public static Color red = new Color (1, 0, 0, 1);
			
		private float timeValue;

		void Update () {
		}

		public void SetMaxTime(float value){
		}

		/// <summary>
		/// The clamped value drives both fill and colour, channel by channel. A value of 0.5 gives
		/// the colour (0.5, 0.5, 0.25, 1).
		/// </summary>
		public void SetValue(float value){
			timeValue = Mathf.Clamp (value, 0, 1);
			timeProgress.fillAmount = timeValue;
			Color newColor = timeProgress.color;
			newColor.r = red.r + (green.r - red.r) * timeValue;
			newColor.g = red.g + (green.g - red.g) * timeValue;
			newColor.b = red.b + (green.b - red.b) * timeValue;
			newColor.a = red.a + (green.a - red.a) * timeValue;
			timeProgress.color = newColor;
		}

	}
}
