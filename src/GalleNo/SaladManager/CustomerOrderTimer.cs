/*
 * Shows remaining wait as an image fill from 0 to 1, tinted from red when empty to green when
 * full. Create instantiates it from the manager's timer prefab.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SaladManager
{
	public class CustomerOrderTimer : MonoBehaviour
	{
		public Image TimeProgress;
		private float TimeValue;
		public static readonly Color Green = new Color(0, 1, 0.5f, 1.0f);
		public static readonly Color Red = new Color(1, 0, 0, 1.0f);
		public const float TipLevel = 0.25f;

		public void SetValue(float value)
		{
			// Clamping first means out-of-range values show as empty or full.
			TimeValue = Mathf.Clamp(value, 0.0f, 1.0f);
			TimeProgress.fillAmount = TimeValue;

			// Each channel is mixed linearly. At 0.5 the colour is (0.5, 0.5, 0.25, 1).
			Color current = TimeProgress.color;
			current.r = Mathf.Lerp(CustomerOrderTimer.Red.r, CustomerOrderTimer.Green.r, TimeValue);
			current.g = Mathf.Lerp(CustomerOrderTimer.Red.g, CustomerOrderTimer.Green.g, TimeValue);
			current.b = Mathf.Lerp(CustomerOrderTimer.Red.b, CustomerOrderTimer.Green.b, TimeValue);
			current.a = Mathf.Lerp(CustomerOrderTimer.Red.a, CustomerOrderTimer.Green.a, TimeValue);
			TimeProgress.color = current;
		}

		public static CustomerOrderTimer Create()
		{
			GameObject timerPrefab = CustomerManager.Instance.TimerPrefab;
			GameObject timerGameObject = Instantiate(timerPrefab);
			CustomerOrderTimer timer = timerGameObject.GetComponent<CustomerOrderTimer>();
			return timer;
		}
	}
}
