/*
 * Drives the shared menu bar. Each frame it eases the shown money toward
 * UserCareer.Instance.Money, with a pulsing coin icon and coin sound, and swaps the exit button
 * between its two sprites. It also maps the Escape key to UIScreen.Back. The shown money, the back
 * lock and the more-games flag are static, so other code can set them through SetMoney, CanBack
 * and isMoreGamesWindowActive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BreakfastManager
{
    public class BMMenuBar : MonoBehaviour
    {
        private static bool canBack = true;
        public static bool isMoreGamesWindowActive;
        private static float money;
        public Text moneyText;
        public Image exitButton;
        public RectTransform moneyIcon;
        public Sprite[] exitButtonSprites = new Sprite[2];
        private int buttonType;
        private AudioSource coinsSound;

        private BMG_MoreGamesWindow moreGamesWindow;

        private void Start()
        {
            CheckButtonType();
            coinsSound = BMSoundManager.GetSound("coins");
        }
        private void CheckButtonType()
        {
            // Sprite 1 is used while there is a parent screen or a parent scene other than the
            // empty scene. Sprite 0 returns only when both are gone, so the sprite changes only
            // when that state really changes.
            if (buttonType == 0)
            {
                if ((UIScreen.CurrentScreen != null && UIScreen.CurrentScreen.ParentScreen != null) || (UIScreen.ParentScene != null && UIScreen.ParentScene!=BMScenesList.EmptyScene))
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
            if (canBack)
            {
                exitButton.enabled = true;
            }
            else
            {
                exitButton.enabled = false;
            }
        }
        void Update()
        {
            if (money != UserCareer.Instance.Money)
            {
                if (!coinsSound.isPlaying)
                {
                    coinsSound.Play();
                }

                // The easing factor is at least 100 and grows with the gap. A gap of 500 gives
                // Time.deltaTime times 1000, so large changes still catch up quickly.
                float lerpSpeed = 100;
                float diff = Mathf.Abs(money - UserCareer.Instance.Money);
                if (diff > lerpSpeed)
                {
                    lerpSpeed = diff;
                }
                money = BMApplicationData.Lerp(money, UserCareer.Instance.Money, Time.deltaTime * lerpSpeed * 2f);
                // Pulses the icon eight times a second between scale 1 and 1.15 while the number
                // is moving.
                float scale = 1 + (1 + Mathf.Sin(Time.time * 3.1415f * 2f * 8f)) / 2f * 0.15f;
                moneyIcon.localScale = new Vector3(scale, scale, 1);
            }
            else
            {
                if (coinsSound.isPlaying)
                {
                    coinsSound.Stop();
                }
                moneyIcon.localScale = new Vector3(1, 1, 1);
            }
            moneyText.text = "" + (int)money;
            CheckButtonType();
            // Escape is ignored while the more-games window is open.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!isMoreGamesWindowActive)
                {
                    onBack();
                }
            }
        }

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
