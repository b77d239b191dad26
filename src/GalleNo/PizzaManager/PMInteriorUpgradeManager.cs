/*
 * Start reads the current level of six interior decorations from the career data. Every renderer
 * in each group gets the sprite at that level.
 */
using UnityEngine;


namespace GalleNo.PizzaManager
{
	public class PMInteriorUpgradeManager : MonoBehaviour 
	{
		public SpriteRenderer[] wall;
		public SpriteRenderer[] floor;
		public SpriteRenderer[] ceiling;
		public SpriteRenderer[] chairs;
		public SpriteRenderer[] plants;
		public SpriteRenderer[] lamps;

		public Sprite[] wallSprite;
		public Sprite[] floorSprite;
		public Sprite[] ceilingSprite;
		public Sprite[] chairSprite;
		public Sprite[] plantSprite;
		public Sprite[] lampSprite;


		private void Start()
		{
			SetSprites(wall, wallSprite, PMUserCareer.decorationUpgrade[PMDecorationParam.eWall].GetCurrentLevel());
			SetSprites(floor, floorSprite, PMUserCareer.decorationUpgrade[PMDecorationParam.eFloor].GetCurrentLevel());
			SetSprites(ceiling, ceilingSprite, PMUserCareer.decorationUpgrade[PMDecorationParam.eCeiling].GetCurrentLevel());
			SetSprites(chairs, chairSprite, PMUserCareer.decorationUpgrade[PMDecorationParam.eChair].GetCurrentLevel());
			SetSprites(plants, plantSprite, PMUserCareer.decorationUpgrade[PMDecorationParam.ePlant].GetCurrentLevel());
			SetSprites(lamps, lampSprite, PMUserCareer.decorationUpgrade[PMDecorationParam.eLamp].GetCurrentLevel());
		}


		/// <summary>
		/// If the level is negative or has no sprite, the group keeps its scene sprites. For
		/// example, level 3 with three sprites changes nothing.
		/// </summary>
		private void SetSprites(SpriteRenderer[] sr, Sprite[] sprite, int level)
		{
			if (level >= 0 && level < sprite.Length)
			{
				for (int i = 0; i < sr.Length; i++)
				{
					sr[i].sprite = sprite[level];
				}
			}
		}


		private void Update()
		{
		}
	}
}
