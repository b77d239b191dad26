/*
 * Activates the one upgrade level object that matches the given level and sets the prepare speed
 * of the ice cream machines found under each level object.
 */
using UnityEngine;

namespace GalleNo.BurgerManager {
public class BMIceCreamMachineUpgrade : MonoBehaviour {
    public GameObject[] UpgradeLevels;
    public virtual void SetUpgrade(int upgradeLevel) {
        // Clamping to -1..Length means -1, or any value at or above Length, matches no index and
        // hides every level; for example, 5 with 3 levels hides them all.
        int upgradeClamped = Mathf.Clamp(upgradeLevel, -1, UpgradeLevels.Length);
        for (int j = 0; j < UpgradeLevels.Length; j++) {
            UpgradeLevels[j].SetActive((j == upgradeClamped));
            // The speed is picked by the level index j, not by upgradeLevel.
            BMIceCreamMachine[] ovenTemps = UpgradeLevels[j].GetComponentsInChildren<BMIceCreamMachine>();
            for (int i = 0; i < ovenTemps.Length; i++)
                SetPrepareSpeed(ovenTemps[i], j);
        }
    }

    /// <summary>
    /// Indexes 1 to 3 use prepare times 2 to 4; any other index, 0 included, uses time 1, the same
    /// time that BMIceCreamMachine.Start applies.
    /// </summary>
    void SetPrepareSpeed(BMIceCreamMachine ovenTemp, int num) {
        switch (num) {
            case 1:
                ovenTemp.prepareSpeed = 1.0f / BMUserCareer.iceCreamMachinePrepareTime2;
                break;
            case 2:
                ovenTemp.prepareSpeed = 1.0f / BMUserCareer.iceCreamMachinePrepareTime3;
                break;
            case 3:
                ovenTemp.prepareSpeed = 1.0f / BMUserCareer.iceCreamMachinePrepareTime4;
                break;
            default:
                ovenTemp.prepareSpeed = 1.0f / BMUserCareer.iceCreamMachinePrepareTime1;
                break;
        }
    }
}
}
