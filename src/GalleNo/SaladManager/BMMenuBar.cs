/*
 * Runs the top bar shown over menu scenes. It animates the displayed coin count toward the career
 * balance, pulsing the coin icon and looping a coin sound while the two differ. The displayed
 * balance is static, so it survives scene reloads and can be seeded with SetMoney, as the splash
 * screen does. Each frame it also picks the home or back sprite from UIScreen's static
 * CurrentScreen, ParentScreen and ParentScene. Escape triggers the same back action as the button,
 * and CanBack can block that action.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GalleNo;

namespace GalleNo.SaladManager
{
    public class BMMenuBar : MonoBehaviour
    {
        /// <summary>
        /// Static, so the animated value carries over between scenes instead of restarting from
        /// zero each time the bar scene loads.
        /// </summary>
        private static float money;

        public Text moneyText;
        public Image exitButton;

        public RectTransform moneyIcon;

        public Sprite[] exitButtonSprites = new Sprite[2];

        private int buttonType = 0; // 0 - exit button is home; 1 - exit button is back

        private static bool canBack = true;

        private AudioSource coinsSound;

        private void Start()
        {
            CheckButtonType();

            coinsSound = BMSoundManager.GetSound("coins");
        }

        private void CheckButtonType()
        {
            // The bar switches to back when the current screen has a parent screen, or when
            // ParentScene is neither null nor EmptyScene. It switches back to home only when
            // neither of these holds.
            if (buttonType == 0)
            {
                if ((UIScreen.CurrentScreen != null && UIScreen.CurrentScreen.ParentScreen != null) || (UIScreen.ParentScene != null && UIScreen.ParentScene != BMScenesList.EmptyScene))
                {
                    buttonType = 1;
                    exitButton.sprite = exitButtonSprites[1];
                }
            }
            else if (buttonType == 1)
            {
                if (UIScreen.CurrentScreen == null || (UIScreen.CurrentScreen != null && UIScreen.CurrentScreen.ParentScreen == null))
                {
                    if (UIScreen.ParentScene == null || UIScreen.ParentScene == BMScenesList.EmptyScene)
                    {
                        buttonType = 0;
                        exitButton.sprite = exitButtonSprites[0];
                    }
                }
            }

            // The button is hidden while canBack is false, which matches onBack ignoring presses
            // then.
            if (canBack)
            {
                exitButton.enabled = true;
            }
            else
            {
                exitButton.enabled = false;
            }
        }

        private void Update()
        {
            if (money != UserCareer.Instance.Money)
            {
                if (!coinsSound.isPlaying)
                {
                    coinsSound.Play();
                }
                // The step passed is Time.deltaTime × max(100, gap) × 2. For example, at deltaTime
                // 0.02 a gap of 1000 gives a step of 40, and a gap of 40 gives a step of 4.
                float interpolationCoefficient = 100f;

                float moneyDifference = Mathf.Abs(money - UserCareer.Instance.Money);
                if (moneyDifference > interpolationCoefficient)
                {
                    interpolationCoefficient = moneyDifference;
                }

                money = money.InterpolateTowards(UserCareer.Instance.Money, Time.deltaTime * interpolationCoefficient * 2f);

                // The scale oscillates between 1 and 1.15 at 8 cycles per second: (1 + sin)/2 runs
                // from 0 to 1 and is multiplied by 0.15.
                var scale = 1f + (1f + Mathf.Sin(Time.time * 3.1415f * 2f * 8)) / 2f * 0.15f;

                moneyIcon.localScale = new Vector3(scale, scale, 1f);
            }
            else
            {
                if (coinsSound.isPlaying)
                {
                    coinsSound.Stop();
                }

                moneyIcon.localScale = new Vector3(1f, 1f, 1f);
            }

            // The value is truncated for display, so 12.9 shows as 12.
            moneyText.text = string.Empty + (int)money;

            CheckButtonType();

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                onBack();
            }
        }

        /// <summary>
        /// Does nothing while CanBack(false) is in effect.
        /// </summary>
        public void onBack()
        {
            if (canBack)
            {
                BMSoundManager.PlaySound("menu1");
                UIScreen.Back();
            }
        }

        public static void SetMoney(float value)
        {
            money = value;
        }

        public static void CanBack(bool value)
        {
            canBack = value;
        }
    }
}
