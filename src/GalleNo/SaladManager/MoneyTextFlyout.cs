/*
 * A floating "+$n" or "-$n" label that rises FlyoutDistance at constant speed over FlyoutTime
 * seconds, then destroys its own object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SaladManager
{
    public class MoneyTextFlyout : MonoBehaviour
    {
        public float FlyoutDistance;
        public float FlyoutTime;
        public float Value;
        public Text TextComponent;
        public Color ColorValuePositive;
        public Color ColorValueNegative;

        float m_CurrentTime;

        void Start()
        {
            m_CurrentTime = 0.0f;
            bool isNegativeNumber = (Value < 0.0f);
            char sign = isNegativeNumber ? '-' : '+';
            // Example: a Value of -2.5 shows "-$2.5" in the negative color. Zero counts as
            // positive and shows "+$0".
            TextComponent.text = string.Format("{0}${1}", sign, Mathf.Abs(Value));
            TextComponent.color = isNegativeNumber ? ColorValueNegative : ColorValuePositive;
        }

        void FixedUpdate()
        {
            float dt = Time.fixedDeltaTime;
            m_CurrentTime += dt;

            if (m_CurrentTime > FlyoutTime)
            {
                Destroy(gameObject);
            }
            else
            {
                // The label moves at a constant speed per physics step. For example, a distance of
                // 1 over 0.5 s with 0.02 s steps moves 0.04 each step.
                float translation = FlyoutDistance / FlyoutTime * dt;
                transform.Translate(new Vector3(0.0f, translation, 0.0f));
            }
        }
    }
}
