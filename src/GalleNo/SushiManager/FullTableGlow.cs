using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
    //Places the full table glows at the left and right screen edges
    public class FullTableGlow : MonoBehaviour
    {
        public GameObject leftGlow;
        public GameObject rightGlow;

        private void Start()
        {
            // Screen x 0 maps to the camera's left edge in world space; y and z come from this
            // object.
            leftGlow.transform.position = new Vector3(
                Camera.main.ScreenToWorldPoint(Vector3.zero).x,//Calculate for every resolution
                transform.position.y,
                transform.position.z
            );
            // The pixel rect's max x maps to the right edge.
            rightGlow.transform.position = new Vector3(
                Camera.main.ScreenToWorldPoint(Camera.main.pixelRect.max.x * Vector3.right).x,//Calculate for every resolution
                transform.position.y,
                transform.position.z
            );
        }
    }
}
