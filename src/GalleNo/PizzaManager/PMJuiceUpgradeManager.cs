/*
 * Awake hides every juice object. Start then shows only the one at the juice equipment's current
 * level, or none if that level is negative.
 */
using UnityEngine;


namespace GalleNo.PizzaManager
{
	public class PMJuiceUpgradeManager : MonoBehaviour 
	{
		public GameObject[] juice;


		private void Awake()
		{
			for (int i = 0; i < juice.Length; i++)
			{
				juice[i].SetActive(false);
			}
		}


		private void Start()
		{
			int level = PMUserCareer.equipment[PMEquipmentParam.eJuice].GetCurrentLevel();
			if (level >= 0)
			{
				juice[level].SetActive(true);
			}
		}
	}
}
