/*
 * At Start, hides the kitchen and shows the interior, renders the main camera once into a
 * screen-sized RenderTexture, and reads the frame into a Texture2D. When blurRadius is above 1, it
 * blurs the upper half of the image with a normalized weight mask. The result becomes a sprite on
 * interiorRenderer, scaled to fill the orthographic view. The camera target and active
 * RenderTexture are then reset, the kitchen is shown again and the interior object is destroyed,
 * leaving the snapshot as the backdrop.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BurgerManager
{
	public class BMInteriorTextureCreator : MonoBehaviour 
	{
		public int blurRadius = 5;
	
		public GameObject kitchen;
		public GameObject interior;
		public GameObject interiorRenderer;
		
		private Camera camera;
		
		private AnimationCurve blurCurve = AnimationCurve.EaseInOut(0.0f, 1.0f, 1.0f, 0.0f);
		private float[,] blurMask;
		private int maskCenterX;
		private int maskCenterY;
		
		private float[,] textureR;
		private float[,] textureG;
		private float[,] textureB;
		
		// Use this for initialization
		void Start () 
		{
			camera = Camera.main;
		
			kitchen.SetActive(false);
			interior.SetActive(true);
		
			RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
			renderTexture.Create();
			
			camera.targetTexture = renderTexture;
			// Render must run while targetTexture is set. ReadPixels then reads from
			// RenderTexture.active, which is why that is set before reading.
			camera.Render();
			
			RenderTexture.active = renderTexture;
			Texture2D texture = new Texture2D(renderTexture.width, renderTexture.height);
			texture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
			texture.Apply();

			// blurRadius is used as the mask's width in cells, not a radius: a value of 5 gives a
			// 5×5 mask.
			if (blurRadius > 1)
			{
				InitBlur();
				int width = texture.width;
				int height = texture.height;
				textureR = new float[width, height];
				textureG = new float[width, height];
				textureB = new float[width, height];
				
				// Only rows from half upward are copied and blurred; Texture2D row 0 is the
				// bottom. Mask taps below half read the arrays' default zeros, and rows below half
				// are never written into copy.
				int half = (int)(height * 0.5f);
				
				for (int x = 0; x < width; x++)
				{
					for (int y = half; y < height; y++)
					{
						Color c = texture.GetPixel(x, y);
						textureR[x, y] = c.r;
						textureG[x, y] = c.g;
						textureB[x, y] = c.b;	
					}
				}
				
				Texture2D copy = new Texture2D(width, height);
				
				for (int x = 0; x < width; x++)
				{
					for (int y = half; y < height; y++)
					{
						copy.SetPixel(x, y, GetBlurPixel(x, y, width, height));
					}
				}
				
				copy.Apply();		
				
				texture = copy;
			}
			
			interiorRenderer.transform.localScale = new Vector3(1, 1, 1);
		
			Sprite sprite = new Sprite();
			sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, renderTexture.width, renderTexture.height), new Vector2(0.5f, 0.5f));
			SpriteRenderer interiorSprRenderer = interiorRenderer.GetComponent<SpriteRenderer>();
			interiorSprRenderer.sprite = sprite;
			
			float cameraHeight = camera.orthographicSize * 2.0f;
			// World size of the view, e.g. orthographicSize 5 on 1920×1080 gives 10 units high and
			// 17.78 wide. Dividing by the sprite's bounds stretches it to exactly that size.
			float cameraWidth = cameraHeight / Screen.height * Screen.width;		
			interiorRenderer.transform.localScale = new Vector3(cameraWidth / interiorSprRenderer.sprite.bounds.size.x, cameraHeight / interiorSprRenderer.sprite.bounds.size.y, 1.0f);
			
			RenderTexture.active = null;
			camera.targetTexture = null;
			kitchen.SetActive(true);
			Destroy(interior);
		}
		
		private void InitBlur()
		{
			blurMask = new float[blurRadius, blurRadius];
			// Mathf.Round sends .5 to the even integer: radius 5 gives 2, the true middle of 0–4,
			// while radius 4 also gives 2.
			maskCenterX = (int)Mathf.Round(blurRadius * 0.5f);   
			maskCenterY = maskCenterX;
			
			Vector2 center = new Vector2(maskCenterX, maskCenterY);
			Vector2 pos = new Vector2();
			pos.x = 0.0f;
			pos.y = 0.0f;
			// maxDist is the centre-to-corner distance, so t runs 0 to 1 and the curve gives
			// weight 1 at the centre falling to 0 at that corner.
			float maxDist = Vector2.Distance(center, pos);
			float sum = 0;
			for (int x = 0; x < blurRadius; x++)
			{
				for (int y = 0; y < blurRadius; y++)
				{
					pos.x = x;
					pos.y = y;
					float t = Vector2.Distance(center, pos) / maxDist;
					blurMask[x, y] = blurCurve.Evaluate(t);
					sum += blurMask[x, y];
				}
			}
		
			for (int x = 0; x < blurRadius; x++)
			{
				for (int y = 0; y < blurRadius; y++)
				{
			 		// Dividing by the sum makes the weights total 1, so a fully covered pixel
			 		// keeps its brightness.
			 		blurMask[x, y] /= sum;
				}
			}
		}
		
		private Color GetBlurPixel(int px, int py, int width, int height)
		{
			Color pixel = new Color();
			pixel.a = 1;
			
			int x = 0;
			int y = 0;
			float weight;
			
			for (int cx = 0; cx < blurRadius; cx++)
			{
				for (int cy = 0; cy < blurRadius; cy++)
				{
					x = px + (cx - maskCenterX);
					y = py + (cy - maskCenterY);
					
					// Taps outside the image are dropped without renormalizing, so pixels near the
					// edges end up with weights summing below 1 and come out darker.
					if (x >= 0 && y >= 0 && x < width && y < height)
					{
						weight = blurMask[cx, cy];
						
						pixel.r += textureR[x, y] * weight;
						pixel.g += textureG[x, y] * weight;
						pixel.b += textureB[x, y] * weight;
					}
				}
			}
			
			return pixel;
		}
	}
}
