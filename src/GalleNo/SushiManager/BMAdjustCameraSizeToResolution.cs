/*
 * Picks the main camera's orthographic size from the screen aspect at Awake, giving wider screens
 * a smaller size.
 */
using UnityEngine;

namespace GalleNo.SushiManager
{
    public class BMAdjustCameraSizeToResolution : MonoBehaviour
    {
        // Use this for initialization
        public void Awake()
        {
            // Aspects under 1.25 or over 1.95 match no band and keep the scene's size; 16:9, about
            // 1.78, gets 5.8.
            if (Camera.main.aspect >= 1.25f && Camera.main.aspect <= 1.4f)
            {
                Camera.main.orthographicSize = 7.3f;
            }
            else if (Camera.main.aspect > 1.4f && Camera.main.aspect <= 1.56f)
            {
                Camera.main.orthographicSize = 6.6f;
            }
            else if (Camera.main.aspect > 1.56f && Camera.main.aspect <= 1.7f)
            {
                Camera.main.orthographicSize = 6.1f;
            }
            else if (Camera.main.aspect > 1.7f && Camera.main.aspect <= 1.95f)
            {
                Camera.main.orthographicSize = 5.8f;
            }
        }
    }
}
