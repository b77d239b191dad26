/*
 * Tracks, in static fields, the one food container being dragged, the place it came from and the
 * place it is currently over. SetContainer starts a hold at the hold scale and sorting layer
 * copied by the scene instance's Start. SetDestination marks a hover target that lapses 0.1 s
 * after the last call; the container on that target is then restored to its place's scale. Clear
 * ends the hold. If the game pauses mid-hold, Update hands the container back through the origin's
 * OnMouseUp.
 */
using UnityEngine;


namespace GalleNo.PizzaManager
{
	public class PMHoldObject : MonoBehaviour 
	{
		public int layerID = 0;
		public float scale;

		public static float holdScale;
		public static GameObject container;
		public static GameObject destination;
		public static GameObject origin;
		public static int layer = 0;

		private const float clearDestDelay = 0.1f;
		private static float clearDestTime;

		private void Start()
		{
			layer = layerID;
			holdScale = scale;
		}


		private void Update()
		{
			if (PMGameplayManager.pause && container != null)
			{
				destination = null;
				if (origin != null)
				{
					origin.GetComponent<PMPlaceStore>().OnMouseUp();
				}
				Clear();
			}

			// SetDestination has to be called again within 0.1 s to keep a target. Otherwise the
			// target is dropped and its container resized.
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


		/// <summary>
		/// The held container is restored to its own scale times the place's scale. For example,
		/// 1.2 × 0.5 gives 0.6.
		/// </summary>
		private static void ResetDestSize()
		{
			if (destination != null)
			{
				PMPlaceStore place = destination.GetComponent<PMPlaceStore>();
				if (place != null)
				{
					GameObject refContainer = place.GetContainer();
					if (refContainer != null)
					{
						float scale = refContainer.GetComponent<PMFoodContainer>().GetScale() * place.scale;
						refContainer.transform.localScale = new Vector3(scale, scale, 1);
					}
				}
			}
		}


		public static void SetContainer(GameObject source, GameObject container)
		{
			origin = source;
			destination = source;
			PMHoldObject.container = container;
			PMHoldObject.container.GetComponent<SpriteRenderer>().sortingOrder = layer;
			float scale = container.GetComponent<PMFoodContainer>().GetScale() * holdScale;
			container.transform.localScale = new Vector3(scale, scale, 1);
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
