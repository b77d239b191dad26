/*
 * Toggles the juice animation from the store's preparation value, starting hidden.
 */
using UnityEngine;

namespace GalleNo.PizzaManager
{
	public class PMJuice : PMPlaceStore {

		// Juice Animation
		public GameObject juice_anim;

		void Awake()
		{
			juice_anim.SetActive(false);
		}

		void Update()
		{
			// Hides once preparation reaches 1, shows while between 0 and 1; otherwise leaves it
			// unchanged.
			if (juice_anim.activeSelf && prepareValue >= 1f)
				juice_anim.SetActive(false);
			else if (!juice_anim.activeSelf && prepareValue < 1f && prepareValue > 0f)
				juice_anim.SetActive(true);
		}
	}
}
