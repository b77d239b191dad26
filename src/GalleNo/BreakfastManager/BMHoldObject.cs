/*
 * Holds static drag state shared by all scripts: the held food container, the place it came from
 * and the place it hovers over. SetContainer starts a hold and rescales the item. SetDestination
 * must be repeated within 0.1 seconds, or Update drops the destination and restores the size of
 * the item sitting there. Clear ends the hold.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
	public class BMHoldObject : MonoBehaviour
	{
		public static int layer = 0;
		public int layerID;

		public float scale;
		public static float holdScale;
	
		public static GameObject container;
		public static GameObject destination;
		public static GameObject origin;

		private const float clearDestDelay = 0.1f;
		private static float clearDestTime;

		// Use this for initialization
		void Start () 
		{
			// The inspector values are copied into statics, so the last instance to start sets
			// them for everyone.
			layer = layerID;
			holdScale = scale;
		}
		
		// Update is called once per frame
		void Update () 
		{
			if (BMGameplayManager.pause && container != null) {
				// Destination is cleared before the origin's OnMouseUp runs, so the forced release
				// sees no target.
				destination = null;

				if(origin != null) {
					origin.GetComponent<BMPlaceStore>().OnMouseUp();
				}

				Clear();
			}

			if(destination != null) {
				clearDestTime += Time.deltaTime;
				if(clearDestTime >= clearDestDelay) {
					ResetDestSize();
					clearDestTime = 0.0f;
					destination = null;
				}
			}
		}

		private static void ResetDestSize()
		{
			if(destination != null) {
				BMPlaceStore place = destination.GetComponent<BMPlaceStore>();
				if(place != null) {
					GameObject foodContainer = place.GetContainer();
					if(foodContainer != null) {
						// Restores the container to its place size, e.g. GetScale 1 times
						// place.scale 0.8 gives 0.8.
						float scale = foodContainer.GetComponent<BMFoodContainer>().GetScale() * place.scale;
						foodContainer.transform.localScale = new Vector3(scale, scale, 1);
					}
				}
			}
		}

		public static void SetContainer(GameObject source, GameObject container)
		{
			origin = source;
			destination = source;

			BMHoldObject.container = container;
			BMHoldObject.container.GetComponent<SpriteRenderer>().sortingOrder = layer;

			float scale = container.GetComponent<BMFoodContainer>().GetScale() * holdScale;
			container.transform.localScale = new Vector3(scale, scale, 1);
			container.transform.rotation = Quaternion.identity;
		}

		public static void SetDestination(GameObject dest)
		{
			destination = dest;
			clearDestTime = 0.0f;
		}

		public static void Clear()
		{
			ResetDestSize();

			container = null;
			destination = null;
			origin = null;
			clearDestTime = 0.0f;
		}
	}
}
