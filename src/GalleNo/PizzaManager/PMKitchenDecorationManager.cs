/*
 * Start picks the counter sprites by the counter decoration level, and the table, shelf and
 * cupboard sprites by the tables level.
 */
using UnityEngine;


namespace GalleNo.PizzaManager
{
	public class PMKitchenDecorationManager : MonoBehaviour 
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


		private void Start()
		{
			int counterLevel = PMUserCareer.decorationUpgrade[PMDecorationParam.eKitchenCounter].GetCurrentLevel();
			int tablesLevel = PMUserCareer.decorationUpgrade[PMDecorationParam.eKitchenTables].GetCurrentLevel();

			SetSprite(counterFront, counterFrontSprites, counterLevel);
			SetSprite(counterBack, counterBackSprites, counterLevel);

			SetSprite(table, tableSprites, tablesLevel);
			SetSprite(shelves, shelvesSprites, tablesLevel);
			SetSprite(shelvesSmall, shelvesSmallSprites, tablesLevel);
			SetSprite(cupboardLeft, cupboardLeftSprites, tablesLevel);
			SetSprite(cupboardRight, cupboardRightSprites, tablesLevel);
		}

		/// <summary>
		/// A negative level, or one past the array end, keeps the scene sprite. For example, level
		/// 2 with two sprites keeps it.
		/// </summary>
		private void SetSprite(SpriteRenderer spriteRenderer, Sprite[] sprites, int level)
		{
			if (level >= 0 && level < sprites.Length)
			{
				spriteRenderer.sprite = sprites[level];
			}
		}
	}
}
