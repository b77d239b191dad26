/*
 * Tracks a single drag in progress as three shared references, reached through the static
 * Instance. BeginDrop sets them, DoDragObject moves the dragged object each time it is called, and
 * EndDrop records where it was released. Clear empties all three. Update cancels a drag while
 * gameplay is paused.
 */
namespace GalleNo.SaladManager
{
	using UnityEngine;

	public class DragAndDropManager : MonoBehaviour
	{
		private GameObject m_DropTarget;
		private GameObject m_DropSource;
		private GameObject m_DropObject;

		public static readonly string SortingLayer = "DragAndDrop";

		public static DragAndDropManager Instance { get; set; }

		public GameObject DropTarget
		{
			get { return m_DropTarget; }
			set { m_DropTarget = value; }
		}

		public GameObject DropSource
		{
			get { return m_DropSource; }
			set { m_DropSource = value; }
		}

		public GameObject DropObject
		{
			get { return m_DropObject; }
			set { m_DropObject = value; }
		}

		public float DragScale;

		void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// When the game pauses during a drag, the target is cleared first, so the source's
		/// OnMouseUp runs with no drop target. The drag state is then emptied. This path expects
		/// DropSource to carry a ConstructionSite component.
		/// </summary>
		void Update()
		{
			if ( GameplayManager.Instance.IsPause && DropObject != null )
			{
				DropTarget = null;

				if ( DropSource != null )
				{
					ConstructionSite site = DropSource.GetComponent< ConstructionSite >();
					site.OnMouseUp();
				}

				Clear();
			}
		}

		const float ClearTargetDelay = 0.1f;

		float ClearTargetTime;

		void ResetTargetSize()
		{
			if ( DropTarget != null )
			{
			}
		}

		/// <summary>
		/// Resets scale and rotation so the dragged object shows at its natural size. The target
		/// starts out as the source, so a drop with no other target set points back where the drag
		/// began.
		/// </summary>
		public void BeginDrop( GameObject dropSource, GameObject dropObject )
		{
			var dropObjectRenderer = dropObject.GetComponent<SpriteRenderer>();
			if ( dropObjectRenderer != null )
			{
				// draw above all other elements
				dropObjectRenderer.sortingOrder = 1200;
			}

			dropObject.transform.localScale = Vector3.one;
			dropObject.transform.rotation = Quaternion.identity;

			// initial state
			DropSource = dropSource;
			DropTarget = dropSource;
			DropObject = dropObject;
		}

		/// <summary>
		/// Only records the target. The caller still has to call Clear once the drop has been
		/// handled.
		/// </summary>
		public void EndDrop( GameObject dropTarget )
		{
			DropTarget = dropTarget;
			ClearTargetTime = 0;
		}

		public void Clear()
		{
			ResetTargetSize();
			DropObject = null;
			DropSource = null;
			DropTarget = null;
			ClearTargetTime = 0;
		}

		/// <summary>
		/// The z value is the negated camera z, so ScreenToWorldPoint places the object on the
		/// world plane z = 0 when the camera looks along the z axis. The call does nothing when no
		/// drag is active.
		/// </summary>
		public void DoDragObject()
		{
			if ( DropObject != null )
			{
				// bring ingredient in line with mouse
				var pos = new Vector3( Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z );
				DropObject.transform.position = Camera.main.ScreenToWorldPoint( pos );
			}
		}
	}
}
