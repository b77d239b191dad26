using UnityEngine;

namespace GalleNo.BreakfastManager
{
	public class BMJuiceUpgradeManager : MonoBehaviour 
	{
		public GameObject[] juice;

		// Use this for initialization
		void Awake () 
		{
			// Hides every juice object in Awake, before any Start runs.
			for(int i = 0; i < juice.Length; i++) {
				juice[i].SetActive(false);
			}
		}

		// Use this for initialization
		void Start () 
		{

		}
	}
}
