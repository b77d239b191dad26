/*
 * Shows a customer's remaining time as an image fill that fades from green at full to red at
 * empty.
 */
using UnityEngine;

namespace GalleNo.SushiManager
{
    public class BMCustomerTimer : MonoBehaviour
    {
        public static Color green = new Color(0.0f, 1.0f, 0.5f, 1.0f);
        public static Color red = new Color(1.0f, 0.0f, 0.0f, 1.0f);
        public static float tipLevel = 0.25f;

        public UnityEngine.UI.Image timeProgress;

        private float timeValue;

        // Update is called once per frame
        void Update()
        {

        }

        public void SetMaxTime(float value)
        {

        }

        public void SetValue(float value)
        {
            timeValue = Mathf.Clamp(value, 0.0f, 1.0f);

            timeProgress.fillAmount = timeValue;

            Color tColor = timeProgress.color;
            // Linear blend from red to green; a value of 0.5 gives the color (0.5, 0.5, 0.25, 1).
            tColor.r = red.r + (green.r - red.r) * timeValue;
            tColor.g = red.g + (green.g - red.g) * timeValue;
            tColor.b = red.b + (green.b - red.b) * timeValue;
            tColor.a = red.a + (green.a - red.a) * timeValue;

            timeProgress.color = tColor;
        }
    }
}
