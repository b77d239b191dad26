/*
 * Shows one visual per upgrade level and can grow the object in from zero width and height.
 * InitGrowEffect saves the current scale, squashes x and y and arms a delay. Update then counts
 * the delay down, spawns the particle once when it runs out, and scales x and y back to the saved
 * scale.
 */
using UnityEngine;

namespace GalleNo
{
	// A piece of the kitchen that shows the look of its equipment's upgrade level and grows in
	// when it is newly unlocked.
	public class BMKitchenUpgrade : MonoBehaviour
	{
		public int ID;
		public GameObject[] upgradeLevels;

		private float growDelay;
		private bool isGrowing;
		private GameObject growParticle;
		private Vector3 originalScale;

		public void SetUpgrade(int upgradeLevel)
		{
			for (int i = 0; i < upgradeLevels.Length; i++)
			{
				// Only the child whose index equals the level stays active, so a level outside the
				// array, such as -1, hides them all.
				upgradeLevels[i].SetActive(i == upgradeLevel);
			}
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void InitGrowEffect(float delay, GameObject particle)
		{
			growDelay = delay;
			growParticle = particle;
			originalScale = transform.localScale;
			transform.localScale = new Vector3(0f, 0f, originalScale.z);
		}

		void Update()
		{
			if (growDelay > 0f)
			{
				growDelay -= Time.deltaTime;
				if (growDelay <= 0f)
				{
					growDelay = 0f;
					isGrowing = true;
					if (growParticle != null)
					{
						GameObject particle = Instantiate(growParticle, transform.position, Quaternion.identity);
						particle.SetActive(true);
					}
				}
			}
			if (isGrowing)
			{
				Vector3 scale = transform.localScale;
				// At 2 units per second, growing from 0 to a scale of 1 takes about half a second.
				scale.x = Mathf.MoveTowards(scale.x, originalScale.x, Time.deltaTime * 2f);
				scale.y = Mathf.MoveTowards(scale.y, originalScale.y, Time.deltaTime * 2f);
				if (Mathf.Approximately(scale.x, originalScale.x) && Mathf.Approximately(scale.y, originalScale.y))
				{
					isGrowing = false;
					scale = originalScale;
				}
				transform.localScale = scale;
			}
		}
	}
}
