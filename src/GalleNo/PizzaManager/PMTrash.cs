/*
 * Animates a trash bin that opens while a held object is being dragged onto it and closes
 * otherwise. It runs a four-state cycle driven by FixedUpdate: closed, opening, open, closing,
 * then closed again. Each transition plays a sound and steps through its sprite frames at
 * trashAnimSpeed frames per second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalleNo.PizzaManager
{
	public class PMTrash : PMPlaceStore
	{
		/// <summary>
		/// The resting states are 0 and 10. The animating states are 1, which leads to closed, and
		/// 11, which leads to open.
		/// </summary>
		static int STATE_CLOSE = 0;
		static int STATE_CLOSE_ANIM = 1;
		static int STATE_OPEN = 10;
		static int STATE_OPEN_ANIM = 11;
		
		[Header("Trash Animation")]
		public SpriteRenderer animRenderer;
		public Sprite[] openFrames;
		public Sprite[] closeFrames;
		public float trashAnimSpeed;
		public AudioSource openDoorSound;
		public AudioSource closeDoorSound;
		
		int trashState;
		float trashFrames;
		int trashLastFrame;
		
		public override void Start ()
		{
			base.Start();
			trashState = STATE_CLOSE;
			
			UpdateSprite();		
		}
		
		public override void FixedUpdate ()
		{
			base.FixedUpdate();
			
			// A request to open only starts from closed and a request to close only starts from
			// open. An animation already running therefore always finishes before the opposite one
			// starts.
			if (PMHoldObject.container != null && PMHoldObject.destination == gameObject)
				OpenTrash();
			else
				CloseTrash();
			
			if (trashState == STATE_CLOSE_ANIM)
			{
				// The integer part of trashFrames is the frame index. For example, at speed 20
				// with a 0.02 fixed step the index advances 0.4 per step, and five frames finish
				// after 13 steps.
				trashFrames += Time.fixedDeltaTime * trashAnimSpeed;
				if ((int)(trashFrames) >= closeFrames.Length)
				{
					trashState = STATE_CLOSE;
					trashFrames = 0;
					trashLastFrame = 0;
					UpdateSprite();
				}
				else if ((int)(trashFrames) != trashLastFrame)
				{
					trashLastFrame = (int)(trashFrames);
					UpdateSprite();
				}
			}
			else
			if (trashState == STATE_OPEN_ANIM)
			{
				trashFrames += Time.fixedDeltaTime * trashAnimSpeed;
				if ((int)(trashFrames) >= openFrames.Length)
				{
					trashState = STATE_OPEN;
					trashFrames = 0;
					trashLastFrame = 0;
					UpdateSprite();
				}
				else if ((int)(trashFrames) != trashLastFrame)
				{
					trashLastFrame = (int)(trashFrames);
					UpdateSprite();
				}
			}
		}

		void UpdateSprite()
		{
			// The resting states show the last frame of their sequence. Empty frame arrays leave
			// the sprite as it was.
			if (trashState == STATE_CLOSE && (closeFrames.Length - 1) >= 0)
				animRenderer.sprite = closeFrames[closeFrames.Length - 1];
			else
			if (trashState == STATE_OPEN && (openFrames.Length - 1) >= 0)
				animRenderer.sprite = openFrames[openFrames.Length - 1];
			else
			if (trashState == STATE_CLOSE_ANIM && closeFrames.Length > trashLastFrame)
				animRenderer.sprite = closeFrames[trashLastFrame];
			else
			if (trashState == STATE_OPEN_ANIM && openFrames.Length > trashLastFrame)
				animRenderer.sprite = openFrames[trashLastFrame];
		}
		
		void OpenTrash()
		{
			if (trashState == STATE_CLOSE)
			{
				openDoorSound.Play();
				trashState = STATE_OPEN_ANIM;
				trashFrames = 0;
				trashLastFrame = 0;
			}
		}
		
		void CloseTrash()
		{
			if (trashState == STATE_OPEN)
			{
				closeDoorSound.Play();
				trashState = STATE_CLOSE_ANIM;
				trashFrames = 0;
				trashLastFrame = 0;
			}
		}
	}
}
