/*
 * Base for menu screens that share one back action. The screen enabled last is CurrentScreen, and
 * Back forwards to it or, when there is none, loads ParentScene. Screens also play and query
 * animations on their Animator's first layer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalleNo
{
	public class UIScreen : MonoBehaviour
	{
		public static UIScreen CurrentScreen { get; set; }

		public static string ParentScene { get; set; }

		public UIScreen parentScreen;

		private bool isEnable = true;

		public UIScreen ParentScreen
		{
			get { return parentScreen; }
			set { parentScreen = value; }
		}

		private Animator ScreenAnimator
		{
			get { return GetComponent<Animator>(); }
		}

		public virtual void Start()
		{
		}

		public virtual void onBack()
		{
			// Only a root screen (no parentScreen) goes to ParentScene; a screen with a parent
			// does nothing here.
			if (parentScreen == null && !string.IsNullOrEmpty(ParentScene))
			{
				SceneManager.LoadScene(ParentScene);
			}
		}

		public static void Back()
		{
			if (CurrentScreen != null)
			{
				// A disabled current screen swallows Back. DisableScreen leaves it current, so
				// Back stays ignored until another screen is enabled.
				if (CurrentScreen.IsEnable())
				{
					CurrentScreen.onBack();
				}
			}
			else if (!string.IsNullOrEmpty(ParentScene))
			{
				SceneManager.LoadScene(ParentScene);
			}
		}

		public void ShowScreen()
		{
			gameObject.SetActive(true);
		}

		public void HideScreen()
		{
			gameObject.SetActive(false);
		}

		public void EnableScreen()
		{
			isEnable = true;
			CurrentScreen = this;
		}

		public void DisableScreen()
		{
			isEnable = false;
		}

		public bool IsEnable()
		{
			return isEnable;
		}

		public void StartAnimation(string name)
		{
			if (ScreenAnimator != null)
			{
				ScreenAnimator.Play(name, 0, 0f);
			}
		}

		public string GetCurrentAnimationName()
		{
			if (ScreenAnimator == null)
			{
				return string.Empty;
			}
			AnimatorClipInfo[] clips = ScreenAnimator.GetCurrentAnimatorClipInfo(0);
			return clips.Length > 0 ? clips[0].clip.name : string.Empty;
		}

		public float GetCurrentAnimationProgress()
		{
			if (ScreenAnimator == null)
			{
				return 0f;
			}
			// normalizedTime passes 1 on looping states, and its whole part counts finished loops.
			return ScreenAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime;
		}
	}
}
