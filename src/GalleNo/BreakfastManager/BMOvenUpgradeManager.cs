/*
 * Holds oven body, plate and door sprite references. SetUpgrade passes an upgrade level to an
 * object's BMKitchenUpgrade component when present.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
	public class BMOvenUpgradeManager : MonoBehaviour
	{
		public GameObject body;
		public GameObject[] ovenPlate;
		public Sprite[] doorClose;
		public Sprite[] doorOpen;
		
		void Start()
		{}
		
		void SetUpgrade(GameObject obj, int upgrade)
		{
			BMKitchenUpgrade temp = obj.GetComponent<BMKitchenUpgrade>();
			if(temp != null)
			{
				temp.SetUpgrade(upgrade);
			}
		}
	}
}
