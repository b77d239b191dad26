/*
 * Draws a customer's patience bar: SetValue clamps a fraction to 0..1, uses it as the image fill
 * amount and blends the bar's color linearly from red at 0 to green at 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.PizzaManager
{
	public class PMCustomerTimer : MonoBehaviour {
		public Image timeProgress;
		public static Color green = new Color(0f, 1f, 0.5f, 1f);
		public static Color red = new Color(1f, 0f, 0f, 1f);
		public static float tipLevel = 0.25f;
		private float timeValue;

		// Update is called once per frame
		void Update () {
		
		}

		public void SetMaxTime(float value)
		{

		}

		public void SetValue(float value)
		{
			timeValue = Mathf.Clamp(value, 0f, 1f);
			timeProgress.fillAmount = timeValue;
		
			Color curColor = timeProgress.color;
			// Each channel is interpolated from red to green. At 0.5 the color is (0.5, 0.5, 0.25,
			// 1).
			curColor.r = red.r+(green.r-red.r)*timeValue;
			curColor.g = red.g+(green.g-red.g)*timeValue;
			curColor.b = red.b+(green.b-red.b)*timeValue;
			curColor.a = red.a+(green.a-red.a)*timeValue;
			timeProgress.color = curColor;
		}
	}
}
