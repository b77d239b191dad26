/*
 * Shows a customer's remaining time as an image fill that shifts from red toward green as the
 * value rises.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
    public class BMCustomerTimer : MonoBehaviour
    {
		public static Color green = new Color(0,1,0.5f,1);
		public static Color red = new Color(1,0,0,1);
		public static float tipLevel = 0.25f; //25 percent

		public Image timeProgress;
		private float timeValue;


		void Update()
		{
			
		}

		public void SetMaxTime(float value)
		{
		}

		public void SetValue(float value)
		{
			// The value is clamped to 0..1 and each channel blends linearly, so 0.5 gives (0.5,
			// 0.5, 0.25, 1).
			timeValue = Mathf.Clamp(value,0,1);

			timeProgress.fillAmount = timeValue;

			Color c = timeProgress.color;
			c.r = red.r + (green.r - red.r) * timeValue;
			c.g = red.g + (green.g - red.g) * timeValue;
			c.b = red.b + (green.b - red.b) * timeValue;
			c.a = red.a + (green.a - red.a) * timeValue;
			timeProgress.color = c;


		}

    }
}
