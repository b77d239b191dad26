/*
 * Builds a background sprite for the kitchen by rendering the interior once from the main camera,
 * optionally blurring the upper half, and stretching the result over the whole view. The kitchen
 * is hidden and the interior shown during the capture. Afterwards the kitchen returns and the
 * interior object is destroyed, leaving only the sprite. InitBlur and the colour arrays must be
 * filled before GetBlurPixel is called.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
	public class BMInteriorTextureCreator : MonoBehaviour
	{
		public GameObject kitchen;
		public GameObject interior;

		public GameObject interiorRenderer;

		public int blurRadius = 5;
		private AnimationCurve blurCurve = AnimationCurve.EaseInOut (0.0f, 1.0f, 1.0f, 0.0f);
		private Camera camera;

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

			RenderTexture _renderTexture = new RenderTexture(Screen.width, Screen.height , 24, RenderTextureFormat.ARGB32);
			_renderTexture.Create();

			camera.targetTexture = _renderTexture;
			camera.Render();

			// ReadPixels copies from the active render texture, so this must be set before reading
			// and reset to null afterwards.
			RenderTexture.active = _renderTexture;

			Texture2D renderTexture2d = new Texture2D(_renderTexture.width, _renderTexture.height);
			renderTexture2d.ReadPixels(new Rect (0, 0, _renderTexture.width , _renderTexture.height), 0 , 0);
			renderTexture2d.Apply();

			if(blurRadius > 1) {
				InitBlur();

				int texWidth = renderTexture2d.width;
				int texHeight = renderTexture2d.height;

				textureR = new float[texWidth, texHeight];
				textureG = new float[texWidth, texHeight];
				textureB = new float[texWidth, texHeight];
				
				// Only rows from half the height upward are copied and blurred, e.g. rows 540 to
				// 1079 of 1080.
				int startHeight = (int)(texHeight * 0.5f);
				for(int px = 0; px < texWidth; px++) {
					for(int py = startHeight; py < texHeight; py++) {
						Color pixelColor = renderTexture2d.GetPixel(px, py);
						textureR[px, py] = pixelColor.r;
						textureG[px, py] = pixelColor.g;
						textureB[px, py] = pixelColor.b;
					}
				}
				
				Texture2D newTex = new Texture2D(texWidth, texHeight);
				for(int px = 0; px < texWidth; px++)
				{
					for(int py = startHeight; py < texHeight; py++)
					{
						newTex.SetPixel(px, py, GetBlurPixel(px, py, texWidth, texHeight));
					}
				}
				
				newTex.Apply();
				renderTexture2d = newTex;
			}

			interiorRenderer.transform.localScale = new Vector3(1,1,1);
			
			Sprite renderSprite = new Sprite();
			
			renderSprite = Sprite.Create(renderTexture2d, new Rect(0.0f, 0.0f, _renderTexture.width, _renderTexture.height), new Vector2(0.5f, 0.5f));
			SpriteRenderer spriteRenderer = interiorRenderer.GetComponent<SpriteRenderer> ();
			spriteRenderer.sprite = renderSprite;
			
			//Scale it to Full Screen
			float cameraHeight = camera.orthographicSize * 2;
			// Orthographic height is twice orthographicSize, and the width follows the screen
			// aspect. E.g. size 5 on 1920 by 1080 gives 10 by about 17.8 units, and the scale
			// stretches the sprite bounds to that area.
			float cameraWidth = cameraHeight / Screen.height * Screen.width;
			interiorRenderer.transform.localScale = new Vector3(cameraWidth / spriteRenderer.sprite.bounds.size.x, cameraHeight / spriteRenderer.sprite.bounds.size.y, 1);
			
			RenderTexture.active = null; 
			camera.targetTexture = null;

			kitchen.SetActive(true);
			Destroy(interior);
		}

		private void InitBlur()
		{
			blurMask = new float[blurRadius, blurRadius];
			// Mathf.Round rounds halves to even, so a radius of 5 puts the centre at 2 and the
			// offsets run from -2 to 2.
			maskCenterX = (int)Mathf.Round(blurRadius * 0.5f);
			maskCenterY = maskCenterX;
			
			Vector2 v1 = new Vector2(maskCenterX, maskCenterY);
			Vector2 v2;
			v2.x = 0.0f;
			v2.y = 0.0f;
			float sumVal = Vector2.Distance(v1, v2);
			float sum = 0.0f;
			for(int i = 0; i < blurRadius; i++) {
				for(int j = 0; j < blurRadius; j++) {
					v2.x = i;
					v2.y = j;
					
					// Distance is divided by the centre-to-(0,0) distance. The centre therefore
					// gets curve time 0 (weight 1) and that corner gets time 1 (weight 0). The
					// weights are then divided by their sum so they add up to 1.
					float clampT = Vector2.Distance(v1, v2) / sumVal;
					blurMask[i, j] = blurCurve.Evaluate(clampT);
					sum += blurMask[i, j];
				}
			}
			
			for(int i = 0; i < blurRadius; i++) {
				for(int j = 0; j < blurRadius; j++) {
					blurMask[i, j] /= sum;
				}
			}
		}

		private Color GetBlurPixel(int px, int py, int width, int height)
		{
			Color newColor = new Color();
			newColor.a = 1.0f;
			
			int nx = 0;
			int ny = 0;
			
			for(int i = 0; i < blurRadius; i++) {
				for(int j = 0; j < blurRadius; j++) {
					nx = px + (i - maskCenterX);
					ny = py + (j - maskCenterY);
					// Neighbours outside the texture are skipped without renormalising, so pixels
					// at the edge receive only part of the total weight.
					if(nx >= 0 && ny >= 0 && nx < width && ny < height) {
						
						float maskVal = blurMask[i, j];
						
						newColor.r += textureR[nx, ny] * maskVal;
						newColor.g += textureG[nx, ny] * maskVal;
						newColor.b += textureB[nx, ny] * maskVal;
					}
				}
			}
			
			return newColor;
		}
	}
}
