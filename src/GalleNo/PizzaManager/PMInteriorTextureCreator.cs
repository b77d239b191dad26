/*
 * Captures the dining-room interior once at scene start into an off-screen texture. It optionally
 * blurs the upper half of that image and shows the result as a sprite stretched over the whole
 * camera view. It then re-enables the kitchen and destroys the live interior objects. InitBlur
 * builds a square mask from an ease-in-out curve of distance to the mask centre, normalised to sum
 * to 1. GetBlurPixel applies that mask to per-channel copies of the capture.
 */
using UnityEngine;


namespace GalleNo.PizzaManager
{
	public class PMInteriorTextureCreator : MonoBehaviour 
	{
		public GameObject kitchen;
		public GameObject interior;
		public GameObject interiorRenderer;
		public int blurRadius = 5;

		private Camera camera;


		private AnimationCurve blurCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);
		private float[,] blurMask;
		private int maskCenterX;
		private int maskCenterY;

		private float[,] textureR;
		private float[,] textureG;
		private float[,] textureB;

		private void Awake()
		{
			// This applies, for example, at 1024×768 (1.33) but not at 1920×1080 (1.78). It must
			// run before Start's capture, since the capture uses this size.
			if ((float)Screen.width / (float)Screen.height <= 1.4f)
			{
				Camera.main.orthographicSize = 6.3f;
			}
		}


		private void Start()
		{
			camera = Camera.main;

			// The kitchen is hidden so that only the interior ends up in the capture.
			kitchen.SetActive(false);
			interior.SetActive(true);

			RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
			renderTexture.Create();
			camera.targetTexture = renderTexture;
			// Render draws into the texture immediately. Setting it as the active render texture
			// makes ReadPixels read from it.
			camera.Render();
			RenderTexture.active = renderTexture; 

			Texture2D cameraTexture = new Texture2D(renderTexture.width, renderTexture.height);
			cameraTexture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
			cameraTexture.Apply();

			// A blurRadius of 1 or less skips the blur and uses the raw capture.
			if (blurRadius > 1)
			{
				InitBlur();
				int w = cameraTexture.width;
				int h = cameraTexture.height;
				textureR = new float[w, h];
				textureG = new float[w, h];
				textureB = new float[w, h];

				// Only rows from mid-height upward are copied and blurred, because texture y
				// starts at the bottom. The rows below are never written into outputTexture.
				int startItem = (int)(h * 0.5f);

				Color pixel;
				for (int x = 0; x < w; x++)
				{
					for (int y = startItem; y < h; y++)
					{
						pixel = cameraTexture.GetPixel(x, y);
						textureR[x, y] = pixel.r;
						textureG[x, y] = pixel.g;
						textureB[x, y] = pixel.b;
					}
				}

				Texture2D outputTexture = new Texture2D(w, h);

				for (int x = 0; x < w; x++)
				{
					for (int y = startItem; y < h; y++)
					{
						outputTexture.SetPixel(x, y, GetBlurPixel(x, y, w, h));
					}
				}
				outputTexture.Apply();
				cameraTexture = outputTexture;
			}

			interiorRenderer.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f); 
			Sprite interiorSprite = new Sprite();
			interiorSprite = Sprite.Create(cameraTexture, new Rect(0f, 0f, renderTexture.width, renderTexture.height), new Vector2(0.5f, 0.5f));

			SpriteRenderer interiorSpriteRenderer = interiorRenderer.GetComponent<SpriteRenderer>();
			interiorSpriteRenderer.sprite = interiorSprite;

			// For example, orthographic size 6.3 gives a view 12.6 units high, or 16.8 units wide
			// at 1024×768. Dividing by the sprite's bounds makes the sprite cover exactly that
			// area.
			float height = camera.orthographicSize * 2f;
			float width = height / Screen.height * Screen.width;
			interiorRenderer.transform.localScale = new Vector3(width / interiorSpriteRenderer.sprite.bounds.size.x, height / interiorSpriteRenderer.sprite.bounds.size.y, 1f);

			// The camera goes back to drawing to the screen.
			RenderTexture.active = null; 
			camera.targetTexture = null;

			kitchen.SetActive(true);
			Destroy(interior);
		}


		private void InitBlur()
		{
			// For r = 5, Mathf.Round(2.5) rounds to even, giving centre (2, 2).
			blurMask = new float[blurRadius, blurRadius];

			maskCenterX = (int)Mathf.Round(blurRadius / 2f);
			maskCenterY = maskCenterX;

			Vector2 centerPos = new Vector2(maskCenterX, maskCenterY);
			Vector2 curPos = new Vector2();
			curPos.x = 0;
			curPos.y = 0;
			// The corner distance is the normaliser; for r = 5 it is √8 ≈ 2.83. The centre then
			// weighs 1 before normalising and the corners weigh 0.
			float distMax = Vector2.Distance(centerPos, curPos);

			float sum = 0;
			float dist;
			for (int y = 0; y < blurRadius; y++)
			{
				for (int x = 0; x < blurRadius; x++)
				{
					curPos.x = x;
					curPos.y = y;

					dist = Vector2.Distance(centerPos, curPos) / distMax;
					blurMask[x, y] = blurCurve.Evaluate(dist);
					sum += blurMask[x, y];
				}
			}

			// Dividing by the sum makes the weights total 1, so overall brightness is kept.
			for (int y = 0; y < blurRadius; y++)
			{
				for (int x = 0; x < blurRadius; x++)
				{
					blurMask[x, y] = blurMask[x, y] / sum;
				}
			}
		}

		private Color GetBlurPixel(int px, int py, int width, int height)
		{
			Color pixel = new Color();
			pixel.a = 1;
			int ix = 0;
			int iy = 0;
			float mask;

			for (int x = 0; x < blurRadius; x++)
			{
				for (int y = 0; y < blurRadius; y++)
				{
					// Each sample is offset from the mask centre. Samples outside the image are
					// skipped without redistributing their weight. Samples from rows below
					// mid-height read the zeros the channel arrays start with.
					ix = px + (x - maskCenterX);
					iy = py + (y - maskCenterY);
					if (ix >= 0 && iy >= 0 && ix < width && iy < height)
					{
						mask = blurMask[x, y];
						pixel.r += textureR[ix, iy] * mask;
						pixel.g += textureG[ix, iy] * mask;
						pixel.b += textureB[ix, iy] * mask;
					}
				}
			}

			return pixel;
		}
	}
}
