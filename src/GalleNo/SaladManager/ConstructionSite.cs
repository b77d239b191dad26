/*
 * Lets a 2D sprite start and end mouse drag-and-drop: pressing it sends its ConstructedObject to
 * DragAndDropManager as the dragged object, and releasing ends the drag on whatever site the
 * manager holds as the target. Hovering reports this site as the target each frame, and dragging
 * moves the object through the manager. Subclasses say which drops they accept through
 * CanDropObject and how they react through OnDropObject. The tutorial system can block both
 * grabbing and dropping. InitGrowEffect and Update together make the sprite grow in from zero
 * scale after a delay.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    [RequireComponent(typeof(BoxCollider2D))]
    public abstract class ConstructionSite : MonoBehaviour
    {
        /// <summary>
        /// Turns the runtime grab flag on, so at first only the inspector CanGrab flag decides
        /// grabbing. Sets a starting grow scale that InitGrowEffect replaces later.
        /// </summary>
        protected ConstructionSite()
        {
            m_ActualCanGrab = true;
            m_GrowMaxScale = 1;
        }

        [Header("Construction Site")]
        public GameObject ConstructedObject;
        public GameObject PlacementPivot;
        public bool HideOnDrop;
        public bool RestoreOnDrop;
        public bool CanGrab;
        public int SortingOrder;

        /// <summary>
        /// Grabbing needs both flags. For example, if CanGrab is ticked in the inspector but a
        /// subclass sets this property to false, OnMouseDownHandler will not start a drag.
        /// </summary>
        public bool ActualCanGrab
        {
            get
            {
                return CanGrab && m_ActualCanGrab;
            }
            protected set
            {
                m_ActualCanGrab = value;
            }
        }

        private bool m_ActualCanGrab;

        public GameObject CurrentPlacementPivot
        {
            get
            {
                // Return the assigned pivot if available, else give back the gameObject.
                if (PlacementPivot != null)
                {
                    return PlacementPivot;
                }
                else
                {
                    return gameObject;
                }
            }
        }

        /// <summary>
        /// Called on the drop target's component. The second argument gets the manager's
        /// DropSource, the object the drag started from, even though the parameter is named
        /// dropSite.
        /// </summary>
        protected abstract bool CanDropObject(GameObject dropObject, GameObject dropSite);
        /// <summary>
        /// Accepts by default. OnMouseUpHandler ignores the return value.
        /// </summary>
        protected virtual bool OnDropObject(GameObject dropObject, GameObject dropSite)
        {
            return true;
        }

        public void OnMouseDown()
        {
            OnMouseDownHandler();
        }

        /// <summary>
        /// A drag starts only when there is an object to hand out, grabbing is allowed, the level
        /// has not ended and the tutorial allows dragging from this object.
        /// </summary>
        protected virtual void OnMouseDownHandler()
        {
            GameObject constructedObject = ConstructedObject;
            if (constructedObject != null && ActualCanGrab && !GameplayManager.Instance.IsEndLevel)
            {
                if (TutorialSystem.Instance.CanDrag(gameObject))
                {
                	// Have the newly instantiated object retain this object's position.
                	constructedObject.transform.position = CurrentPlacementPivot.transform.position;

	                // Always set the drop target *before* activating the object, so that its OnMouseEnter() call sees this
	                DragAndDropManager.Instance.BeginDrop(gameObject, constructedObject);

	                // Make the object active (ingredients are started inactive).
	                constructedObject.SetActive(true);

	                // Apply tag temporarily.
	                DragAndDropObjectBase dragAndDropObj = constructedObject.GetComponent<DragAndDropObjectBase>();
	                // The sorting change is skipped for dragged objects that have no
	                // DragAndDropObjectBase component.
	                if (dragAndDropObj != null)
	                {
	                    dragAndDropObj.SetSortingLayer(DragAndDropManager.SortingLayer);
	                }
	            }
            }
        }

        public void OnMouseUp()
        {
            OnMouseUpHandler();
        }

        /// <summary>
        /// Resets the dragged object on this source site first, then resolves the drop against the
        /// target recorded by the manager.
        /// </summary>
        protected virtual void OnMouseUpHandler()
        {
        	GameObject constructedObject = ConstructedObject;
        	if (constructedObject != null)
            {
                // Hide or reset object
                if (HideOnDrop)
                {
                    // Both flags can apply together: the object is hidden and also moved back to
                    // the pivot.
                    constructedObject.SetActive(false);
                }
                if (RestoreOnDrop)
                {
                    constructedObject.transform.position = CurrentPlacementPivot.transform.position;
                }
            }

            // Process the drop.
            GameObject dropObject = DragAndDropManager.Instance.DropObject;
            GameObject dropTarget = DragAndDropManager.Instance.DropTarget;
            GameObject dropSource = DragAndDropManager.Instance.DropSource;
            // A drop is resolved only when all three are set. Releasing without ever hovering a
            // site leaves the target null, so the code goes straight to Clear.
            if (dropObject != null && dropTarget != null && dropSource != null)
            {
                // The target site's own subclass override decides, not the source's.
                var dropSite = dropTarget.GetComponent<ConstructionSite>();
              	if (dropSite.CanDropObject(dropObject, dropSource))
                {
                	// The tutorial can veto a drop the site accepted. Nothing else happens then,
                	// apart from the cleanup below.
                	if (TutorialSystem.Instance.CanDrop(dropTarget))
	                {
                		dropSite.OnDropObject(dropObject, dropSource);
	                    TutorialSystem.Instance.HandleGameplayAction(dropSource, dropTarget, TutorialAction.DragAndDrop);
	                }
                }

                // Remove temporary tag.
                var dragAndDropObj = dropObject.GetComponent<BaseOrder>();
                // The sorting reset runs whether or not the drop was accepted.
                if (dragAndDropObj != null)
                {
                    dragAndDropObj.SetSortingLayer(null);
                }
            }

            // Runs on every release so that no old source, target or object carries over into the
            // next drag.
            DragAndDropManager.Instance.Clear();
        }

        public void OnMouseOver()
        {
            OnMouseOverHandler();
        }

        protected virtual void OnMouseOverHandler()
        {
            // Unity calls this on every frame the pointer stays over the collider, so this site is
            // reported to EndDrop again and again while something hovers over it.
            DragAndDropManager.Instance.EndDrop(gameObject);
        }

        public void OnMouseExit()
        {
            OnMouseExitHandler();
        }

        protected virtual void OnMouseExitHandler()
        {
        }

        public void OnMouseEnter()
        {
            OnMouseEnterHandler();
        }

        protected virtual void OnMouseEnterHandler()
        {
        }

        public void OnMouseDrag()
        {
            OnMouseDragHandler();
        }

        protected virtual void OnMouseDragHandler()
        {
            // Move the object (if available).
            DragAndDropManager.Instance.DoDragObject();
        }

        private GameObject GetGrowEffectTargetObject()
        {
            // If no separate target is set, the grow effect scales this site's own transform.
            if (GrowEffectTargetObject != null)
            {
                return GrowEffectTargetObject;
            }
            return gameObject;
        }

        /// <summary>
        /// Saves the target's current scale as the end size, collapses it to zero and starts the
        /// delay that Update counts down. Update does nothing visible until the delay runs out.
        /// </summary>
        public void InitGrowEffect(float delay, GameObject particle)
        {
            GameplayManager.Instance.CanPlayItemDiscoveredSound = true;
            m_GrowDelay = delay;
            m_Particle = particle;
            m_OriginalScale = GetGrowEffectTargetObject().transform.localScale;
            m_GrowMaxScale = m_OriginalScale.x;
            // X and Y go to zero and Z stays at 1, so the sprite is hidden but the scale stays
            // valid for the growth in Update.
            GetGrowEffectTargetObject().transform.localScale = new Vector3(0, 0, 1);
        }

        bool m_IsGrowEffect;
        float m_GrowDelay;
        float m_GrowEffectSpeed;
        Vector3 m_OriginalScale;
        GameObject m_Particle;
        public GameObject GrowEffectTargetObject;
        float m_GrowMaxScale;

        public const float GrowTime = 2;

        void Update()
        {
            // Counts down the delay. The frame it reaches zero turns growing on and spawns one
            // copy of the particle prefab at the target's position.
            if (m_GrowDelay > 0)
            {
                m_GrowDelay -= Time.deltaTime;
                if (m_GrowDelay <= 0)
                {
                    m_GrowDelay = 0;
                    m_IsGrowEffect = true;
                    if (m_Particle != null)
                    {
                        GameObject particle = GameObject.Instantiate(m_Particle, GetGrowEffectTargetObject().transform.position, Quaternion.identity);
                        particle.SetActive(true);
                    }
                }
            }
            if (m_IsGrowEffect)
            {
                Vector3 scale = GetGrowEffectTargetObject().transform.localScale;
                // Both axes move toward the saved X scale with a step of twice the frame time, so
                // a non-square original scale is restored only by the snap below.
                scale.x = scale.x.InterpolateTowards(m_GrowMaxScale, Time.deltaTime * 2);
                scale.y = scale.y.InterpolateTowards(m_GrowMaxScale, Time.deltaTime * 2);
                // When X reaches its goal, the full original scale, including Y and Z, is put back
                // exactly and growing stops.
                if (Mathf.Approximately(scale.x, m_GrowMaxScale))
                {
                    m_IsGrowEffect = false;
                    scale = m_OriginalScale;
                }
                GetGrowEffectTargetObject().transform.localScale = scale;
            }
        }
    }
}
