/*
 * Drives the shared top bar: it counts the displayed money toward UserCareer.Instance.Money with a
 * pulsing coin icon and a coin sound, swaps the exit button sprite depending on whether back
 * navigation has somewhere to go, and turns Escape or the button into UIScreen.Back. The displayed
 * amount and the back permission are static, so they survive scene loads, and other code sets them
 * through SetMoney and CanBack.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
	public class BMMenuBar : MonoBehaviour 
	{
		public Text moneyText;
	
		public Image exitButton;
		public RectTransform moneyIcon;

		public Sprite[] exitButtonSprites = new Sprite[2];

		private int buttonType = 0;

		/// <summary>
		/// The shown amount, which trails the real balance; SetMoney makes it jump without
		/// counting.
		/// </summary>
		private static float money = 0.0f;

		private static bool canBack = true;

		private AudioSource coinsSound;

		void Start()
		{
			CheckButtonType();

			coinsSound = BMSoundManager.GetSound("coins");
		}

		void CheckButtonType()
		{
			if(buttonType == 0)
			{
				// The && binds before ||, so type 1 is chosen when the current screen has a parent
				// or a ParentScene other than EmptyScene is set.
				if(UIScreen.CurrentScreen != null && (UIScreen.CurrentScreen.ParentScreen != null) ||
					(UIScreen.ParentScene != null && UIScreen.ParentScene != BMScenesList.EmptyScene))
				{
					buttonType = 1;
					exitButton.sprite = exitButtonSprites[1]; 
				}
			}else
				if(buttonType == 1)
			{
				if(UIScreen.CurrentScreen == null || ((UIScreen.CurrentScreen != null) && (UIScreen.CurrentScreen.ParentScreen == null)))
				{
					if(UIScreen.ParentScene == null || UIScreen.ParentScene == BMScenesList.EmptyScene)
					{
						buttonType = 0;
						exitButton.sprite = exitButtonSprites[0]; 
					}
				}
			}

			if (canBack) {
				exitButton.enabled = true;
			} else {
				exitButton.enabled = false;
			}
		}

		void Update()
		{
			if(money != UserCareer.Instance.Money)
			{
				if (!coinsSound.isPlaying) {
					coinsSound.Play();
				}

				// The rate has a floor of 100 and rises to the gap: a gap of 500 gives
				// Time.deltaTime times 1000 as the Lerp factor, so the step grows with the gap.
				float speedMoney = 100.0f;
				float totalMoney = Mathf.Abs(money - UserCareer.Instance.Money);
				if(totalMoney > speedMoney){
					speedMoney = totalMoney;
				}
				money = BMApplicationData.Lerp(money,UserCareer.Instance.Money, Time.deltaTime * speedMoney * 2);

				// The sine runs eight cycles a second between 0 and 1, scaling the icon between 1
				// and 1.15.
				float sinValue = (1+Mathf.Sin(Time.time*3.1415f*2*8))/2;
				float moneyScale = 1 + sinValue*0.15f;

				moneyIcon.localScale = new Vector3(moneyScale, moneyScale, 1);
			}
			else
			{
				if (coinsSound.isPlaying) {
					coinsSound.Stop();
				}

				moneyIcon.localScale = new Vector3(1, 1, 1);
			}
			// The value is truncated, so 99.7 shows as 99.
			moneyText.text = ""+(int)money;

			CheckButtonType();
			
			if (Input.GetKeyDown (KeyCode.Escape)) {
				onBack ();
			}
		}

		public void onBack()
		{
			if (canBack) {
				BMSoundManager.PlaySound ("menu1");
				UIScreen.Back ();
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
