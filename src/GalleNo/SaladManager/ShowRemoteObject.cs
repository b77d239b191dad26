/*
 * Sets another object's active state to IsVisible every frame, so the target follows whatever
 * changes the flag.
 */
using GalleNo;
using UnityEngine;

namespace GalleNo.SaladManager
{
    public class ShowRemoteObject : MonoBehaviour
    {

        public GameObject RemoteObject;
        public bool IsVisible;

        void Update()
        {
            RemoteObject.SetActive(IsVisible);
        }


    }
}
