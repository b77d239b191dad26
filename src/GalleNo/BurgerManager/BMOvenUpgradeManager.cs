/*
 * On start, reads the oven-count level and the oven decoration level. It then gives each oven
 * plate the door sprites for that decoration level and activates only the plates within the count.
 * Finally it passes the decoration level to the body's BMKitchenUpgrade.
 */
using UnityEngine;

namespace GalleNo.BurgerManager
{
public class BMOvenUpgradeManager : MonoBehaviour {
	
	public GameObject	body;
	public GameObject[]	ovenPlate;
	
	public Sprite[]		doorClose;
	public Sprite[]		doorOpen;
	
	// Use this for initialization
	void Start () {
		
		
		int currentOvens = BMUserCareer.equipment[ BMEquipmentParam.eOvenNum ].GetCurrentLevel();
		int currentDoor = BMUserCareer.decorationUpgrade[ BMDecorationParam.eOven ].GetCurrentLevel();
		
		
		for( int i = 0; i < ovenPlate.Length; i++)
		{			
			BMOven burger = ovenPlate[ i ].GetComponent<BMOven>();
			
			// A negative decoration level keeps the sprites the oven already has.
			if( currentDoor >= 0 ) {
			burger.closeDoor = doorClose[ currentDoor ];
			burger.openDoor = doorOpen[ currentDoor ];
			}
		
			// Plate i is active when i is at most the level: level 0 shows one plate, and level -1
			// shows none.
			if( i > currentOvens )
			{
				ovenPlate[ i ].SetActive( false );
			}
			else
			{
				ovenPlate[ i ].SetActive( true );				
			}
		}
		
		SetUpgrade( body, currentDoor );
		
	}
	
	private void SetUpgrade(  GameObject obj, int upgrade )
	{
	BMKitchenUpgrade kitchenUpgrade = obj.GetComponent<BMKitchenUpgrade>(); 
		if( kitchenUpgrade != null ) {
			kitchenUpgrade.SetUpgrade( upgrade );
		}
	}
}}
