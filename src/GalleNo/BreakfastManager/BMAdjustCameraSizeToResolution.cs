/*
 * Sets the main camera's orthographic size once at start from the aspect ratio, so wider screens
 * get a smaller size; aspects below 1.25 or above 1.85 keep the scene's size.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager{
	public class BMAdjustCameraSizeToResolution : MonoBehaviour {


		// Use this for initialization
		public void Start () {

			if ( Camera.main.aspect >= 1.25f && Camera.main.aspect <= 1.4f ) {
				Camera.main.orthographicSize = 7.3f;
			} else if ( Camera.main.aspect > 1.4f && Camera.main.aspect <= 1.56f ) {
				Camera.main.orthographicSize = 6.4f;
			} else if ( Camera.main.aspect > 1.56f && Camera.main.aspect <= 1.7f ) {
				Camera.main.orthographicSize = 5.8f;
			} else if (  Camera.main.aspect > 1.7f && Camera.main.aspect <= 1.85f ) {
				Camera.main.orthographicSize = 5.3f;
			} 

		}
		
	}
}
