/*
 * Sets up the kitchen scene from the player's saved equipment levels. Start reads each item's
 * current level from BMUserCareer.equipment and passes it to the matching scene object through its
 * BMKitchenUpgrade component, which then shows or hides the object. Items whose ID is in
 * BMUserCareer.newUnlockList also get a grow effect, each starting later than the one before. The
 * deep fryer is only switched on or off, and the ice cream machine gets its level through its own
 * component. The new-unlock list is cleared at the very end, so every SetUpgrade call has to run
 * before that.
 */
using UnityEngine;

namespace GalleNo.BurgerManager
{
public class BMKitchenUpgradeManager : MonoBehaviour 
{	
	public GameObject	burgerPlate_1;
	public GameObject	burgerPlate_2;
	public GameObject	burgerPlate_3;
	public GameObject	burgerPlate_4;
	public GameObject	onionForBurger;
	public GameObject	salad;
	public GameObject	tomatoesForBurger;
	public GameObject	cheeseForBurger;
	public GameObject	deepFryer;
	public GameObject	iceCreamMachine;
	public GameObject	iceCreamIcingCacao;
	public GameObject	iceCreamIcingStrwbry;
	public GameObject	iceCreamIcingCaramel;
	public GameObject	iceCreamToppingWhtChoc;
	public GameObject	iceCreamToppingDrkChoc;
	public GameObject	fries;
	public GameObject	onionRings;
	public GameObject	nuggets;
	public GameObject	hotWings;
	public GameObject	poultry;
	public GameObject	bacon;
	public GameObject	beef;
	
	public GameObject   newUnlockParticle;
	
	/// <summary>
	/// Start delay for the next grow effect. It begins at 0.5 and rises by 0.4 after each effect,
	/// so the first three unlocked objects (in Start's call order) start at 0.5, 0.9 and 1.3
	/// seconds.
	/// </summary>
	float   newUnlockDelay;	
	
	void Start ()
	{
		newUnlockDelay = 0.5f;
	
		// The four plates share one equipment ID and differ only in threshold: the first shows at
		// level -1 or above, the others at 1, 2 and 3. At level 0 only the first plate shows.
		// Because they share the ID, a fresh burger-plate unlock starts a grow effect on every
		// plate that has a BMKitchenUpgrade, each with its own later delay.
		SetUpgrade( burgerPlate_1,  	BMEquipmentParam.eBurgerPlate,	BMUserCareer.equipment[ BMEquipmentParam.eBurgerPlate].GetCurrentLevel() >= -1 );
		SetUpgrade( burgerPlate_2,  	BMEquipmentParam.eBurgerPlate,	BMUserCareer.equipment[ BMEquipmentParam.eBurgerPlate].GetCurrentLevel() >= 1  );
		SetUpgrade( burgerPlate_3,  	BMEquipmentParam.eBurgerPlate,	BMUserCareer.equipment[ BMEquipmentParam.eBurgerPlate].GetCurrentLevel() >= 2  );
		SetUpgrade( burgerPlate_4,  	BMEquipmentParam.eBurgerPlate,	BMUserCareer.equipment[ BMEquipmentParam.eBurgerPlate].GetCurrentLevel() >= 3  );
		// Every other item shows once its level is 0 or higher.
		SetUpgrade( salad,				BMEquipmentParam.eSalad,		BMUserCareer.equipment[ BMEquipmentParam.eSalad].GetCurrentLevel() >= 0  );
		SetUpgrade( tomatoesForBurger,  BMEquipmentParam.eTomatoesForBurger,    BMUserCareer.equipment[ BMEquipmentParam.eTomatoesForBurger].GetCurrentLevel() >= 0  );
		SetUpgrade( cheeseForBurger,	BMEquipmentParam.eCheeseForBurger,		BMUserCareer.equipment[ BMEquipmentParam.eCheeseForBurger].GetCurrentLevel() >= 0  );
		
		// The fryer is only activated or deactivated here: it gets no level and no grow effect.
		SetActive( deepFryer,					BMEquipmentParam.eDeepFryerNum,						BMUserCareer.equipment[ BMEquipmentParam.eDeepFryerNum].GetCurrentLevel() >= 0  );
		// The machine's component receives the raw level directly. It gets no show/hide and no
		// new-unlock effect.
		SetUpgrade( iceCreamMachine.GetComponent<BMIceCreamMachineUpgrade>(),          BMEquipmentParam.eIceCreamNum  );
		SetUpgrade( iceCreamIcingCacao,			BMEquipmentParam.eIceCreamIcingCacao,			BMUserCareer.equipment[ BMEquipmentParam.eIceCreamIcingCacao].GetCurrentLevel() >= 0  );
		SetUpgrade( iceCreamIcingStrwbry,		BMEquipmentParam.eIceCreamIcingStrawberry,		BMUserCareer.equipment[ BMEquipmentParam.eIceCreamIcingStrawberry].GetCurrentLevel() >= 0  );
		SetUpgrade( iceCreamIcingCaramel,		BMEquipmentParam.eIceCreamIcingCaramel,			BMUserCareer.equipment[ BMEquipmentParam.eIceCreamIcingCaramel].GetCurrentLevel() >= 0  );
		SetUpgrade( iceCreamToppingWhtChoc,		BMEquipmentParam.eIceCreamToppingWhiteChocolate,		BMUserCareer.equipment[ BMEquipmentParam.eIceCreamToppingWhiteChocolate].GetCurrentLevel() >= 0  );
		SetUpgrade( iceCreamToppingDrkChoc,		BMEquipmentParam.eIceCreamToppingDarkChocolate,			BMUserCareer.equipment[ BMEquipmentParam.eIceCreamToppingDarkChocolate].GetCurrentLevel() >= 0  );
		SetUpgrade( fries,						BMEquipmentParam.eFries,						BMUserCareer.equipment[ BMEquipmentParam.eFries].GetCurrentLevel() >= 0  );
		SetUpgrade( onionRings,					BMEquipmentParam.eOnionRings,					BMUserCareer.equipment[ BMEquipmentParam.eOnionRings].GetCurrentLevel() >= 0  );
		SetUpgrade( nuggets,					BMEquipmentParam.eNuggets,						BMUserCareer.equipment[ BMEquipmentParam.eNuggets].GetCurrentLevel() >= 0  );
		SetUpgrade( hotWings,					BMEquipmentParam.eHotWings,						BMUserCareer.equipment[ BMEquipmentParam.eHotWings].GetCurrentLevel() >= 0  );
		SetUpgrade( poultry,					BMEquipmentParam.ePoultry,						BMUserCareer.equipment[ BMEquipmentParam.ePoultry].GetCurrentLevel() >= 0  );
		SetUpgrade( bacon,						BMEquipmentParam.eBaconForBurger,						BMUserCareer.equipment[ BMEquipmentParam.eBaconForBurger].GetCurrentLevel() >= 0  );
		SetUpgrade( beef,						BMEquipmentParam.eBeef,							BMUserCareer.equipment[ BMEquipmentParam.eBeef].GetCurrentLevel() >= 0  );
		// This must stay after every SetUpgrade call. Clearing the list here means each unlock
		// plays its effect in this Start only.
		BMUserCareer.ResetNewUnlockList();
	}
	
	void SetActive( GameObject obj,  int equipmentID, bool visible)
	{
		obj.SetActive( visible );		
	}
	/// <summary>
	/// If the component is missing, the machine gets no level at all.
	/// </summary>
	void SetUpgrade( BMIceCreamMachineUpgrade machine,  int equipmentID )
	{
		if( machine != null ) {
			int currentLevel = BMUserCareer.equipment[ equipmentID ].GetCurrentLevel();
			machine.SetUpgrade( currentLevel );			
		}
	}
	
	/// <summary>
	/// Nothing happens for a null object or one without a BMKitchenUpgrade. ID is assigned before
	/// SetUpgrade so the component knows which item it represents.
	/// </summary>
	void SetUpgrade( GameObject obj,  int equipmentID, bool visible)
	{
		if( obj == null ) return;
	
		int currentLevel = BMUserCareer.equipment[ equipmentID ].GetCurrentLevel();
		BMKitchenUpgrade kitchenUpgrade = obj.GetComponent<BMKitchenUpgrade>(); 
		if( kitchenUpgrade != null ) {
			kitchenUpgrade.ID = equipmentID;
			kitchenUpgrade.SetUpgrade( currentLevel );
			if( visible ){ 
				kitchenUpgrade.Show();
			} else {
				kitchenUpgrade.Hide();				
			}
			
			// The break limits each object to one effect, even if its ID is listed twice. The
			// delay only grows when an effect was actually started.
			for( int i = 0; i < BMUserCareer.newUnlockList.Count; i++)
			if( BMUserCareer.newUnlockList[i] == equipmentID )
			{
					kitchenUpgrade.InitGrowEffect(newUnlockDelay, newUnlockParticle);
					newUnlockDelay += 0.4f;
					break;
			}
		}		
	}
	
	
}}
