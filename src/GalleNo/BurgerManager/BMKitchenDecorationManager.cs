/*
 * Sets the kitchen's sprites on Start from two decoration upgrade levels. The counter level picks
 * the front and back counter sprites. The tables level picks the table, both shelves and both
 * cupboards.
 */
using UnityEngine;

namespace GalleNo.BurgerManager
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
		
		
		private void Start () 
		{
			int counterId = BMUserCareer.decorationUpgrade[BMDecorationParam.eKitchenCounter].GetCurrentLevel();
			int tableId = BMUserCareer.decorationUpgrade[BMDecorationParam.eKitchenTables].GetCurrentLevel();
			
			SetSprite(counterFront, counterFrontSprites, counterId);
			SetSprite(counterBack, counterBackSprites, counterId);
			SetSprite(table, tableSprites, tableId);
			SetSprite(shelves, shelvesSprites, tableId);
			SetSprite(shelvesSmall, shelvesSmallSprites, tableId);
			SetSprite(cupboardLeft, cupboardLeftSprites, tableId);
			SetSprite(cupboardRight, cupboardRightSprites, tableId);
		}
		
		private void SetSprite(SpriteRenderer spriteRenderer, Sprite[] sprites, int level)
		{
			// Each array is range-checked on its own, so an out-of-range or negative level leaves
			// only that renderer's sprite unchanged.
			if (level >= 0 && level < sprites.Length)
			{
				spriteRenderer.sprite = sprites[level];
			}		
		}

	}
}
