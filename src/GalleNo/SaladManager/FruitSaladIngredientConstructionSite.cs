/*
 * Places a fruit salad ingredient in the scene that the player can grab once its descriptor has
 * reached an upgrade level above zero.
 */
namespace GalleNo.SaladManager
{
	using UnityEngine;

	[RequireComponent( typeof ( SpriteRenderer ))]
	public class FruitSaladIngredientConstructionSite : IngredientConstructionSite
	{
		[Header( "Fruit Salad Ingredient" )]
		public FruitSaladIngredient Ingredient;

		public Sprite PlaceholderSprite;
		
		private SpriteRenderer m_SpriteRenderer;

		[Header( "Plate Upgrade Sprites" )]
		public Sprite[] UpgradeSprites;

		/// <summary>
		/// Creates the draggable object, then sets availability from the ingredient's descriptor.
		/// The ingredient manager must be loaded before this runs.
		/// </summary>
		public void Start()
		{
			var spriteRenderer = GetComponent<SpriteRenderer>();
			m_SpriteRenderer = spriteRenderer;
			
			ConstructedObject = FruitSaladIngredientDropObject.Create( this );
			
			SetAvailable( FruitSaladIngredientManager.Instance.GetDescriptor( Ingredient ) );
		}

		/// <summary>
		/// At level 0 the site cannot be grabbed and no sprite is applied. If the descriptor
		/// reports WasDiscoveredInGameplay, the site plays a grow effect and then calls
		/// MarkAsDiscoveredInGameplay on it.
		/// </summary>
		void SetAvailable( FruitSaladIngredientDescriptor descriptor )
		{
			var available = descriptor.UpgradeLevel > 0;
			CanGrab = available;
			if ( available )
			{
				ApplyUpgrade( descriptor.UpgradeLevel, m_SpriteRenderer, UpgradeSprites );
				if ( descriptor.WasDiscoveredInGameplay )
				{
					InitGrowEffect( 1f, CustomerManager.Instance.NewItemEffectParticle );
					descriptor.MarkAsDiscoveredInGameplay();
				}
			}
		}

		protected override bool CanDropObject( GameObject dropObject, GameObject dropSource )
		{
			return true;
		}

		/// <summary>
		/// Returns the descriptor's Price, or 0 when the manager has no descriptor for this
		/// ingredient.
		/// </summary>
		public override float ComputePrice()
		{
			float value = 0;
			var descriptor = FruitSaladIngredientManager.Instance.GetDescriptor( Ingredient );
			if ( descriptor != null )
			{
				value += descriptor.Price;
			}

			return value;
		}
	}
}
