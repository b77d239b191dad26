/*
 * Sets the sprite on each group of decoration renderers from that slot's current upgrade level,
 * once in Start. It reads DecorationUpgradeManager.Instance, so the manager must be awake and
 * loaded before this Start runs.
 */
namespace GalleNo.SaladManager
{
	using UnityEngine;
	
	public class DecorationUpgradeSite : MonoBehaviour
	{
		public SpriteRenderer[] Walls;
		public SpriteRenderer[] Floor;
		public SpriteRenderer[] Ceiling;
		public SpriteRenderer[] Chairs;
		public SpriteRenderer[] Plants;
		public SpriteRenderer[] Lamps;

		public Sprite[] WallSprites;
		public Sprite[] FloorSprites;
		public Sprite[] CeilingSprites;
		public Sprite[] ChairSprites;
		public Sprite[] PlantSprites;
		public Sprite[] LampSprites;

		void Start()
		{
			SetSprites( Walls, WallSprites, DecorationItem.Wall );
			SetSprites( Floor, FloorSprites, DecorationItem.Floor );
			SetSprites( Ceiling, CeilingSprites, DecorationItem.Ceiling );
			SetSprites( Chairs, ChairSprites, DecorationItem.Chair );
			SetSprites( Plants, PlantSprites, DecorationItem.Plant );
			SetSprites( Lamps, LampSprites, DecorationItem.Lamp );
		}

		/// <summary>
		/// The descriptor's level becomes an index into sprites, and the same sprite goes on every
		/// renderer in the group. An index outside the sprite array leaves the renderers with
		/// whatever sprite they already had.
		/// </summary>
		void SetSprites( SpriteRenderer[] spriteRenderers, Sprite[] sprites, DecorationItem item )
		{
			var descriptor = DecorationUpgradeManager.Instance.GetDescriptor( item );
			var index = DecorationUpgradeDescriptor.GetIndex( descriptor.Level );
			
			if ( 0 <= index && index < sprites.Length )
			{
				for( int i = 0; i < spriteRenderers.Length; i++ )
				{
					spriteRenderers[ i ].sprite = sprites[ index ];
				}
			}
		}
	}
}
