/*
 * Applies the player's decoration upgrades to the dining room on start. Wall, floor, ceiling,
 * chairs, plants and lamps each give every renderer in their group the sprite at that group's
 * current level from BMUserCareer.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
	public class BMInteriorUpgradeManager : MonoBehaviour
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

		// Use this for initialization
		void Start () 
		{
			SetSprites(wall, wallSprite, BMUserCareer.decorationUpgrade[BMDecorationParam.eWall].GetCurrentLevel());
			SetSprites(floor, floorSprite, BMUserCareer.decorationUpgrade[BMDecorationParam.eFloor].GetCurrentLevel());
			SetSprites(ceiling, ceilingSprite, BMUserCareer.decorationUpgrade[BMDecorationParam.eCeiling].GetCurrentLevel());

			SetSprites(chairs, chairSprite, BMUserCareer.decorationUpgrade[BMDecorationParam.eChair].GetCurrentLevel());
			SetSprites(plants, plantSprite, BMUserCareer.decorationUpgrade[BMDecorationParam.ePlant].GetCurrentLevel());
			SetSprites(lamps, lampSprite, BMUserCareer.decorationUpgrade[BMDecorationParam.eLamp].GetCurrentLevel());
		}

		private void SetSprites(SpriteRenderer[] sr, Sprite[] sprite, int level)
		{
			// A level below 0 or past the last sprite leaves the renderers with their scene
			// sprites. E.g. level 2 with three sprites uses the third.
			if(level >= 0 && level < sprite.Length) {
				for(int i = 0; i < sr.Length; i++) {
					sr[i].sprite = sprite[level];
				}
			}
		}
		
		// Update is called once per frame
		void Update () 
		{

		}
	}
}
