/*
 * Persistent top bar that counts the shown money toward the career balance with a pulsing coin
 * icon and coin sound. It switches the exit button between two sprites depending on whether there
 * is a screen or scene to go back to, and sends Escape and button presses to UIScreen.Back. The
 * money and the back permission are static, so they carry across scene loads and other screens can
 * set them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BurgerManager
{
	public class BMMenuBar : MonoBehaviour
	{
		private static float money;
		private static bool canBack = true;
		
		public Text moneyText;
		public Image exitButton;
		public RectTransform moneyIcon;
		
		/// <summary>
		/// Index 0 is shown when there is nothing to go back to; index 1 is shown when a parent
		/// screen or a non-empty parent scene exists.
		/// </summary>
		public Sprite[] exitButtonSprites = new Sprite[2];
		private int buttonType = 0;
		
		private AudioSource coinsSound;

		// Use this for initialization
		void Start ()
		{
			CheckButtonType ();
			coinsSound = BMSoundManager.GetSound ("coins");
		}

		private void CheckButtonType ()
		{
			if (buttonType == 0) {
				if ((UIScreen.CurrentScreen != null && UIScreen.CurrentScreen.ParentScreen != null) || (UIScreen.ParentScene != null && UIScreen.ParentScene != BMScenesList.EmptyScene)) {
					buttonType = 1;
					exitButton.sprite = exitButtonSprites [1];
				}
			} else if (buttonType == 1) {
				if (UIScreen.CurrentScreen == null || (UIScreen.CurrentScreen != null && UIScreen.CurrentScreen.ParentScreen == null)) {
					if (UIScreen.ParentScene == null || UIScreen.ParentScene == BMScenesList.EmptyScene) {
						buttonType = 0;
						exitButton.sprite = exitButtonSprites [0];
					}
				}
			}

			if (canBack) {
				exitButton.enabled = true;
			} else {
				exitButton.enabled = false;
			}
		}

		// Update is called once per frame
		void Update ()
		{
			if (money != (float)UserCareer.Instance.Money) {
				if (!coinsSound.isPlaying) {
					coinsSound.Play ();
				}

				// The rate grows with the gap: a gap of 50 uses 100, while a gap of 400 uses 400.
				float speed = 100.0f;
				float dif = Mathf.Abs (money - (float)UserCareer.Instance.Money);
				if (dif > speed)
					speed = dif;

				money = BMApplicationData.Lerp (money, (float)UserCareer.Instance.Money, Time.deltaTime * speed * 2.0f);

				// The scale swings between 1.0 and 1.15 eight times a second.
				float scale = 1.0f + (1.0f + Mathf.Sin (Time.time * 3.1415f * 2.0f * 8.0f)) / 2.0f * 0.15f;
				moneyIcon.localScale = new Vector3 (scale, scale, 1.0f);
			} else {
				if (coinsSound.isPlaying) {
					coinsSound.Stop ();
				}

				moneyIcon.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			}

			moneyText.text = "" + (int)money;
			CheckButtonType ();

			if (Input.GetKeyDown (KeyCode.Escape))
				onBack ();
		}
	
		public void onBack ()
		{
			if (canBack) {
				BMSoundManager.PlaySound ("menu1");
				UIScreen.Back ();
			}
		}

		/// <summary>
		/// Sets the shown amount directly; if it differs from the balance, Update animates from
		/// here.
		/// </summary>
		public static void SetMoney (float value)
		{
			money = value;
		}

		public static void CanBack (bool value)
		{
			canBack = value;
		}
	}
}
