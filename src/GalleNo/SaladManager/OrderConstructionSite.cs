/*
 * Abstract site that holds a built order. CreateEmpty destroys the current order object and clears
 * the reference; subclasses can override it.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    [RequireComponent(typeof(BoxCollider2D))]
    public abstract class OrderConstructionSite : ConstructionSite
    {
        public GameObject PrefabDescriptor;

        public virtual void CreateEmpty()
        {
            GameObject currentObj = ConstructedObject;
            if (currentObj != null)
            {
                Destroy(currentObj);
                ConstructedObject = null;
            }
        }
    }
}
