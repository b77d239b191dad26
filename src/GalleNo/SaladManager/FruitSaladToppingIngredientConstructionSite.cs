/*
 * The source of a topping: at Start it creates the drop object that players drag out. It becomes
 * grabbable only when its topping's upgrade level is above zero, and it then shows the sprite for
 * that level.
 */
namespace GalleNo.SaladManager
{
	using UnityEngine;

	[RequireComponent( typeof ( SpriteRenderer ))]
	public class FruitSaladToppingIngredientConstructionSite : IngredientConstructionSite
	{
		[Header( "Fruit Salad Topping" )]
		public FruitSaladToppingIngredient Ingredient;

		private SpriteRenderer m_SpriteRenderer;

		[Header( "Upgrade Sprites" )]
		public Sprite[] UpgradeSprites;

		public void Start()
		{
			m_SpriteRenderer = GetComponent<SpriteRenderer>();

			ConstructedObject = FruitSaladToppingIngredientDropObject.Create( this );

			// Start needs FruitSaladIngredientManager.Instance, which the manager sets in its
			// Awake.
			SetAvailable( FruitSaladIngredientManager.Instance.GetDescriptor( Ingredient ) );
		}

		void SetAvailable( FruitSaladToppingIngredientDescriptor descriptor )
		{
			// At level 0 the site is not grabbable and keeps its default sprite.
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

		/// <summary>
		/// Accepts any drop.
		/// </summary>
		protected override bool CanDropObject( GameObject dropObject, GameObject dropSource )
		{
			return true;
		}

		/// <summary>
		/// Returns a price of 0 when no descriptor matches, as happens for None.
		/// </summary>
		public override float ComputePrice()
		{
			var descriptor = FruitSaladIngredientManager.Instance.GetDescriptor( Ingredient );
			return descriptor != null ? descriptor.Price : 0f;
		}
	}
}
