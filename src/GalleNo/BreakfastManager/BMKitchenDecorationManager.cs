/*
 * Sets kitchen furniture sprites from two decoration levels read at start. The counter level picks
 * the front and back counter sprites, and the tables level picks the table, both shelves and both
 * cupboards.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
	public class BMKitchenDecorationManager : MonoBehaviour 
	{
		[Header("Counter")]
		public SpriteRenderer counterFront;
		public SpriteRenderer counterBack;

		public Sprite[] counterFrontSprites;
		public Sprite[] counterBackSprites;

		[Header("Tables")]
		public SpriteRenderer table;
		public SpriteRenderer shelves;
		public SpriteRenderer shelvesSmall;
		public SpriteRenderer cupboardLeft;
		public SpriteRenderer cupboardRight;

		public Sprite[] tableSprites;
		public Sprite[] shelvesSprites;
		public Sprite[] shelvesSmallSprites;
		public Sprite[] cupboardLeftSprites;
		public Sprite[] cupboardRightSprites;

		// Use this for initialization
		void Start () 
		{
			int counterLevel = BMUserCareer.decorationUpgrade[BMDecorationParam.eKitchenCounter].GetCurrentLevel();
			int tableLevel = BMUserCareer.decorationUpgrade[BMDecorationParam.eKitchenTables].GetCurrentLevel();

			SetSprite(counterFront, counterFrontSprites, counterLevel);
			SetSprite(counterBack, counterBackSprites, counterLevel);

			SetSprite(table, tableSprites, tableLevel);
			SetSprite(shelves, shelvesSprites, tableLevel);
			SetSprite(shelvesSmall, shelvesSmallSprites, tableLevel);
			SetSprite(cupboardLeft, cupboardLeftSprites, tableLevel);
			SetSprite(cupboardRight, cupboardRightSprites, tableLevel);
		}

		private void SetSprite(SpriteRenderer spriteRenderer, Sprite[] sprites, int level)
		{
			// Arrays that share a level are read at the same index. An out-of-range level, such as
			// -1, leaves the scene sprite in place.
			if(level >= 0 && level < sprites.Length) {
				spriteRenderer.sprite = sprites[level];
			}
		}
	}
}
