/*
 * On start, picks the oven door sprites and background art by the career's oven decoration level,
 * and shows only as many oven plates as the oven-count equipment level allows.
 */
using UnityEngine;

namespace GalleNo.PizzaManager
{
    public class PMOvenUpgradeManager : MonoBehaviour	{
		public GameObject body;
		public GameObject[] ovenPlate;
		public Sprite[] doorClose;
		public Sprite[] doorOpen;
		
		void Start(){
			// init open/close sprite
			int ovenNum = PMUserCareer.equipment[ PMEquipmentParam.eOvenNum ].GetCurrentLevel();
		    int ovenUpgrade = PMUserCareer.decorationUpgrade[PMDecorationParam.eOven].GetCurrentLevel();
			
			for(int i=0; i<ovenPlate.Length; ++i){
				PMOven oven = ovenPlate[i].GetComponent<PMOven>();		
				// A negative level keeps each oven's current sprites; otherwise the level indexes
				// doorClose and doorOpen directly.
				if(ovenUpgrade >= 0)
				{
					oven.closeDoor = doorClose[ovenUpgrade];
					oven.openDoor = doorOpen[ovenUpgrade];
				}
				// Plates up to and including the level index stay active, so level 0 shows one
				// plate.
				if(i > ovenNum){
					ovenPlate[i].SetActive(false);
				}else{
					ovenPlate[i].SetActive(true);
				}
			}
			
			// background
			SetUpgrade(body, ovenUpgrade);
		}
		
		private void SetUpgrade(GameObject obj, int upgrade){
			PMKitchenUpgrade upgradeScript = obj.GetComponent<PMKitchenUpgrade>();
			if(upgradeScript != null)
			{
				upgradeScript.SetUpgrade(upgrade);
			}
		}
	}
	
}
