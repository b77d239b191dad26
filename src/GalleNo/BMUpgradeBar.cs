using UnityEngine;
using UnityEngine.UI;

namespace GalleNo
{
	// A bar that shows a value out of maxValue, the preview of an upgrade on top of it, and moves
	// to the new value when the upgrade is accepted.
	public class BMUpgradeBar : MonoBehaviour
	{
		public Image valueImage;
		public Image upgradeImage;
		public float maxValue = 1f;
		public float speed = 1f;

		private float value;
		private float destValue;
		private float upgrade;

		public void SetValue(float newValue)
		{
			value = newValue;
			destValue = newValue;
			Refresh();
		}

		public void SetUpgrade(float delta)
		{
			upgrade = delta;
			Refresh();
		}

		public void Accept()
		{
			destValue += upgrade;
			upgrade = 0f;
			Refresh();
		}

		public float GetDestValue()
		{
			return destValue;
		}

		void Update()
		{
			if (value != destValue)
			{
				value = Mathf.MoveTowards(value, destValue, maxValue * speed * Time.deltaTime);
				Refresh();
			}
		}

		private void Refresh()
		{
			valueImage.fillAmount = Fill(value);
			upgradeImage.fillAmount = Fill(destValue + upgrade);
		}

		private float Fill(float amount)
		{
			return maxValue > 0f ? Mathf.Clamp01(amount / maxValue) : 0f;
		}
	}
}
