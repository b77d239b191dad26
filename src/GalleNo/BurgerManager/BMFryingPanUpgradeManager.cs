/*
 * At start, shows only the frying pans and heaters up to the frying pan level and gives each pan
 * the door sprites for the oven decoration level. At level 3 or higher it also turns on auto-put
 * to the heaters for every pan.
 */
using UnityEngine;

namespace GalleNo.BurgerManager {
public class BMFryingPanUpgradeManager : MonoBehaviour {
    public GameObject body;
    public GameObject[] ovenPlate;
    public GameObject[] heaters;
    public Sprite[] doorClose;
    public Sprite[] doorOpen;
    private void Start() {
        int upgrade = BMUserCareer.equipment[BMEquipmentParam.eFryingPanNum].GetCurrentLevel();
        int upgrade2 = BMUserCareer.decorationUpgrade[BMDecorationParam.eOven].GetCurrentLevel();
        for(int i =0;i<ovenPlate.Length;i++) {
            BMFryingPan temp = ovenPlate[i].GetComponent<BMFryingPan>();
            // A level below 0 keeps each pan's own sprites; otherwise the level indexes both
            // sprite arrays.
            if(upgrade2 >= 0) {
                temp.closeDoor = doorClose[upgrade2];
                temp.openDoor = doorOpen[upgrade2];
            }
            // Index i is shown when i <= level, so level 0 shows the first pan and heater and
            // level 2 shows three. heaters is indexed alongside ovenPlate, so it needs at least as
            // many entries.
            if (i <= upgrade) {
                ovenPlate[i].SetActive(true);
                heaters[i].SetActive(true);
            } else {
                ovenPlate[i].SetActive(false);
                heaters[i].SetActive(false);
            }
        }
        if (upgrade >= 3)
            EnableAutoPut(upgrade);
        SetUpgrade(body, upgrade2);
    }

    /// <summary>
    /// Every pan, inactive ones included, shares the same heaters array as its destinations.
    /// </summary>
    void EnableAutoPut(int upgradeLevel) {
        foreach (GameObject ovenTemp in ovenPlate) {
            BMFryingPan temp = ovenTemp.GetComponent<BMFryingPan>();
            temp.autoPutOnDestPlace = true;
            temp.destPlaceStore = heaters;
        } 
    }

    void SetUpgrade(GameObject obj, int upgrade) {
        BMKitchenUpgrade kitUp = obj.GetComponent<BMKitchenUpgrade>();
        if (kitUp != null)
            kitUp.SetUpgrade(upgrade);
    }
}
}
