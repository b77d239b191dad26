/*
 * Extends the place store for toasters that work as a group. A click takes finished toast from
 * this slot, or else from the first sibling in otherDevices that has some. Hovering with food
 * targets this slot if it is empty, or else the first empty sibling. Each physics tick, unless
 * paused, the collider is enabled only while the slot is empty or done, and finished toast is
 * lifted to 0.15 above the toaster.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class ToasterDevice : BMPlaceStore
    {
        [Header("Toaster")]
        public ToasterDevice[] otherDevices;

        private BoxCollider2D BoxCollider;

        public override void Start()
        {
            base.Start();
            
            BoxCollider = this.gameObject.GetComponent<BoxCollider2D>();
        }

        private void EnableInteraction(bool value)
        {
            BoxCollider.enabled = value;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (BMGameplayManager.pause)
                return;

            // While toasting (occupied with a prepare value below 1), the collider is off, so the
            // slot cannot be clicked or targeted directly.
            EnableInteraction(GetContainer() == null || prepareValue >= 1f);

            // Only y changes, so the toast keeps its x and z. The lift is skipped while backMove
            // is set.
            if (prepareValue >= 1f && !backMove && GetContainer() != null)
            {
                Vector3 p = GetContainer().transform.position;
                p.y = transform.position.y + 0.15f;
                GetContainer().transform.position = p;
            }
        }

        public override void OnMouseDown()
        {
            if (prepareValue >= 1f && GetContainer() != null)
            {
                base.OnMouseDown();
            }
            else if (otherDevices != null && otherDevices.Length > 0)
            {
                // Only the first sibling that qualifies receives the forwarded click, so one click
                // takes at most one piece of toast.
                for (int i = 0; i < otherDevices.Length; i++)
                {
                    if (otherDevices[i].prepareValue >= 1f && otherDevices[i].GetContainer() != null)
                    {
                        otherDevices[i].OnMouseDown();
                        break;
                    }
                }
            }
        }

        public override void OnMouseOver()
        {
            if (GetContainer() == null)
            {
                base.OnMouseOver();
            }
            else if (otherDevices != null && otherDevices.Length > 0)
            {
                for (int i = 0; i < otherDevices.Length; i++)
                {
                    if (otherDevices[i].GetContainer() == null)
                    {
                        otherDevices[i].OnMouseOver();
                        break;
                    }
                }
            }
        }
    }
}
