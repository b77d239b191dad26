/*
 * Stores a placed food container like its base and tilts it by 46 and -20 degrees.
 */
using UnityEngine;

namespace GalleNo.BurgerManager {
public class BMHeater : BMPlaceStore {
    public override void SetContainer(GameObject temp) {
        base.SetContainer(temp);
        RotateObject();
    }
    void RotateObject() {
        container.transform.Rotate(new Vector3(46, -20, 0));
    }
}
}
