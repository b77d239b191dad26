/*
 * Menu bar scene that screens load additively; it shows the player's money and a back/exit button.
 * money and canBack are static, so they outlive scene loads and other screens can set them. Update
 * eases money toward UserCareer.Instance.Money, re-checks the button type and maps Escape to
 * onBack.
 */
using UnityEngine;
using UnityEngine.UI;
using GalleNo.Dispatcher;

namespace GalleNo.PizzaManager
{
	public class PMMenuBar : MonoBehaviour
    {
		private static bool 			canBack 		= true;
		private static float            money           = 0;
        /// <summary>
        /// 0 shows the exit sprite, 1 the back sprite.
        /// </summary>
        private int                     buttonType      = 0;

        public Text						moneyText;
		public Image 					exitButton;
		public Sprite[]					exitButtonSprites = new Sprite[2];
		public RectTransform 			moneyIcon;
        private AudioSource             coinsSound;

        void Start()
        {
            CheckButtonType();
            coinsSound = PMSoundManager.GetSound("coins");
        }

        private void CheckButtonType()
        {
            if (buttonType == 0)
            {
                // Switches to back when the current screen has a parent screen or a parent scene
                // other than EmptyScene is set. It switches back to exit only when neither holds.
                if ((UIScreen.CurrentScreen != null && UIScreen.CurrentScreen.ParentScreen != null) || 
                    (UIScreen.ParentScene != null && UIScreen.ParentScene != PMScenesList.EmptyScene))
                {
                    buttonType = 1;
                    exitButton.sprite = exitButtonSprites[1];
                }
            } else if (buttonType == 1)
            {
                if (UIScreen.CurrentScreen == null || 
                    (UIScreen.CurrentScreen != null && UIScreen.CurrentScreen.ParentScreen == null))
                {
                    if (UIScreen.ParentScene == null || UIScreen.ParentScene == PMScenesList.EmptyScene)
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

                // The rate factor is at least 100 and grows with the gap. A gap of 50 uses 100 × 2
                // × deltaTime; a gap of 5000 uses 5000 × 2 × deltaTime.
                float diffmoneySpeed = 100;
                float deltaMoney = Mathf.Abs(money - UserCareer.Instance.Money);
                if (deltaMoney > diffmoneySpeed)
                {
                    diffmoneySpeed = deltaMoney;
                }

                money = PMApplicationData.Lerp(money, UserCareer.Instance.Money, Time.deltaTime * diffmoneySpeed * 2);

                // Icon scale swings between 1 and 1.15, about eight times a second.
                float money1 = 1 + (1 + Mathf.Sin(Time.time * 3.1415f * 2 * 8)) / 2 * 0.15f;
                moneyIcon.localScale = new Vector3 (money1, money1, 1);
            }
            else
            {
                if (coinsSound.isPlaying)
                {
                    coinsSound.Stop();
                }

                moneyIcon.localScale = new Vector3 (1, 1, 1);
            }

            // Shown money is truncated to an int.
            moneyText.text = "" + (int)money;

            CheckButtonType();

            if (Input.GetKeyDown(KeyCode.Escape)) 
			{
                onBack();
			}
		}

		public void onBack()
        {
			if(canBack)
			{
				PMSoundManager.PlaySound("menu1");
				UIScreen.Back ();
			}
        }

        /// <summary>
        /// Sets the shown amount directly, without the count-up; for example, the splash screen
        /// seeds it with the current money.
        /// </summary>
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
