/*
 * Tracks the one object being dragged, in static fields: the place it came from (origin), the food
 * container itself, and the place currently under it (destination). SetContainer starts a hold and
 * scales the container to the hold size. SetDestination refreshes the destination. Update drops
 * the destination 0.1 s after the last refresh and restores the scale of the container sitting at
 * that place. While paused, a held object is handed back through the origin's OnMouseUp before
 * everything is cleared. Start copies inspector values into the statics, so the last instance to
 * start sets them.
 */
using UnityEngine;

namespace GalleNo.BurgerManager
{
	public class BMHoldObject : MonoBehaviour 
	{
		public int layerID;
		public static int layer = 0;
		public float scale;
		
		public static float holdScale;
		public static GameObject container;
		public static GameObject destination;
		public static GameObject origin;

		private const float clearDestDelay = 0.1f;
		private static float clearDestTime;

		private void Start () 
		{
			layer = layerID;
			holdScale = scale;
		}
		
		private void Update()
		{
			if (BMGameplayManager.pause)
			{
				if (container != null)
				{
					destination = null;
					if (origin != null)
					{
						origin.GetComponent<BMPlaceStore>().OnMouseUp();
					}
					Clear();
				}
			}
			
			if (destination != null)
			{
				clearDestTime += Time.deltaTime;
				if (clearDestTime >= clearDestDelay)
				{
					ResetDestSize();
					clearDestTime = 0;		
					destination = null;
				}
			}
		}

		private static void ResetDestSize()
		{
			if (destination != null)
			{
				BMPlaceStore dest = destination.GetComponent<BMPlaceStore>();
				if (dest != null)
				{
					GameObject cont = dest.GetContainer();
					if (cont != null)
					{
						// Size at a place is the container's own scale times the place's scale,
						// e.g. 0.8 × 1.5 = 1.2.
						float s = cont.GetComponent<BMFoodContainer>().GetScale() * dest.scale;
						cont.transform.localScale = new Vector3(s, s, 1.0f);
					}
				}
			}
		}

		public static void SetContainer(GameObject source, GameObject container)
		{
			origin = source;
			// Destination starts as the origin, so the 0.1 s timeout also covers the origin place.
			destination = source;
			BMHoldObject.container = container;
			BMHoldObject.container.GetComponent<SpriteRenderer>().sortingOrder = layer;
			// The held size uses holdScale in place of a place scale, and the container is drawn
			// at the shared sorting order.
			float s = container.GetComponent<BMFoodContainer>().GetScale() * holdScale;
			container.transform.localScale = new Vector3(s, s, 1.0f);
			container.transform.rotation = Quaternion.identity;
		}

		public static void SetDestination(GameObject dest)
		{
			destination = dest;
			clearDestTime = 0;
		}
		
		public static void Clear()
		{
			ResetDestSize();
			container = null;
			destination = null;
			origin = null;
			clearDestTime = 0;
		}
	}
}
