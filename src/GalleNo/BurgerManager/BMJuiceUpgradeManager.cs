/*
 * Hides every juice object on Awake, then on Start shows only the one at the juice equipment's
 * current level; a negative level leaves all of them hidden.
 */
using UnityEngine;

namespace GalleNo.BurgerManager
{
	public class BMJuiceUpgradeManager : MonoBehaviour 
	{	
		public GameObject[] juice;
		private void Awake()
		{
			for (int i=0; i < juice.Length; i++)
			{
				juice[i].SetActive(false);
			}
		}
		
		private void Start () 
		{
			int level = BMUserCareer.equipment[BMEquipmentParam.eJuice].GetCurrentLevel();
			if (level >= 0)
			{
				juice[level].SetActive(true);
			}
		}
	}
}
