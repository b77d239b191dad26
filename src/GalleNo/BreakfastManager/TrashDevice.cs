/*
 * Animates a trash bin lid with four states. Each physics tick it asks to open while a held item
 * targets the bin, and to close otherwise. A request made from a resting state starts the matching
 * transition, which steps through its sprite frames at AnimationSpeed frames per second before
 * settling. Resting states show the last sprite of their array, and the matching sound restarts
 * when each transition begins.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
    public class TrashDevice : BMPlaceStore
    {
        public SpriteRenderer AnimationRenderer;
        public Sprite[] SpritesOpenState;
        public Sprite[] SpritesClosedState;
        public float AnimationSpeed;
        public AudioSource SoundOpenDoor;
        public AudioSource SoundCloseDoor;

        /// <summary>
        /// Close and Open are resting states. CloseHover and OpenHover are the transitions toward
        /// them, played from SpritesClosedState and SpritesOpenState.
        /// </summary>
        private enum State { Close = 0, CloseHover, Open, OpenHover };
        private State TrashState;
        /// <summary>
        /// Fractional frame position within the current transition; its integer part selects the
        /// sprite.
        /// </summary>
        private float TrashFrames;
        /// <summary>
        /// Index of the sprite last shown, so that UpdateSprite runs only when the frame changes.
        /// </summary>
        private int TrashLastFrame;

        public override void Start()
        {
            base.Start();
            
            TrashState = State.Close;
            UpdateSprite();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // The bin opens only while something is held and its destination is this very object.
            if (BMHoldObject.container != null && BMHoldObject.destination == this.gameObject)
            {
                OpenTrash();
            }
            else
            {
                CloseTrash();
            }


            // The frame is read before it advances. For example, 4 sprites at speed 10 with a 0.02
            // s tick gain 0.2 per tick and settle on the tick after the position reaches 4, just
            // over 0.4 s.
            float CurrentFrame = (int)TrashFrames;

            if (TrashState == State.CloseHover)
            {
                TrashFrames += Time.fixedDeltaTime * AnimationSpeed;

                // Past the last frame, the transition settles into Close, resets both counters and
                // shows the final closed sprite.
                if (CurrentFrame >= SpritesClosedState.Length)
                {
                    TrashState = State.Close;
                    TrashFrames = 0;
                    TrashLastFrame = 0;
                    UpdateSprite();
                }
                else if (CurrentFrame != TrashLastFrame)
                {
                    TrashLastFrame = (int)CurrentFrame;
                    UpdateSprite();
                }
            }
            else if (TrashState == State.OpenHover)
            {
                TrashFrames += Time.fixedDeltaTime * AnimationSpeed;

                if (CurrentFrame >= SpritesOpenState.Length)
                {
                    TrashState = State.Open;
                    TrashFrames = 0;
                    TrashLastFrame = 0;
                    UpdateSprite();
                }
                else if (CurrentFrame != TrashLastFrame)
                {
                    TrashLastFrame = (int)CurrentFrame;
                    UpdateSprite();
                }
            }
        }

        private void UpdateSprite()
        {
            // Resting states show the final sprite of their array. Transitions show the current
            // frame when it exists, and an empty array leaves the sprite unchanged.
            if (TrashState == State.Close && SpritesClosedState.Length > 0)
            {
                AnimationRenderer.sprite = SpritesClosedState[SpritesClosedState.Length - 1];
            }
            else if (TrashState == State.Open && SpritesOpenState.Length > 0)
            {
                AnimationRenderer.sprite = SpritesOpenState[SpritesOpenState.Length - 1];
            }
            else if (TrashState == State.CloseHover && SpritesClosedState.Length > TrashLastFrame)
            {
                AnimationRenderer.sprite = SpritesClosedState[TrashLastFrame];
            }
            else if (TrashState == State.OpenHover && SpritesOpenState.Length > TrashLastFrame)
            {
                AnimationRenderer.sprite = SpritesOpenState[TrashLastFrame];
            }
        }

        private void OpenTrash()
        {
            // Opening can begin only from the fully closed state. A request during CloseHover
            // waits until that animation has settled, and the open sound is stopped and replayed
            // so it starts from the beginning.
            if (TrashState == State.Close)
            {
                if (SoundCloseDoor != null)
                    SoundCloseDoor.Stop();
                if (SoundOpenDoor != null)
                {
                    SoundOpenDoor.Stop();
                    SoundOpenDoor.Play();
                }
                TrashState = State.OpenHover;
                TrashFrames = 0;
                TrashLastFrame = 0;
            }
        }

        private void CloseTrash()
        {
            // Closing starts only from the fully open state, so a lid that is still opening
            // finishes first and then closes on a later tick.
            if (TrashState == State.Open)
            {
                if (SoundOpenDoor != null)
                    SoundOpenDoor.Stop();
                if (SoundCloseDoor != null)
                {
                    SoundCloseDoor.Stop();
                    SoundCloseDoor.Play();
                }
                TrashState = State.CloseHover;
                TrashFrames = 0;
                TrashLastFrame = 0;
            }
        }
    }
}
