/*
 * Runs a salad topping construction site. On start it builds the topping's drop object, then uses
 * the topping's descriptor to decide whether the player may grab it, apply its upgrade sprite and
 * possibly play a grow effect. It also prices the topping and accepts every drop.
 */
namespace GalleNo.SaladManager
{
	using UnityEngine;

	[RequireComponent( typeof ( SpriteRenderer ))]
	public class VegetableSaladIngredientConstructionSite : IngredientConstructionSite
	{
		[Header( "Vegetable Salad Ingredient" )]
		public VegetableSaladIngredient Ingredient;

		private SpriteRenderer m_SpriteRenderer;

		[Header( "Upgrade Sprites" )]
		public Sprite[] UpgradeSprites;

		public void Start()
		{
			// Cached before SetAvailable runs, because SetAvailable passes it to ApplyUpgrade.
			m_SpriteRenderer = GetComponent<SpriteRenderer>();

			ConstructedObject = VegetableSaladIngredientDropObject.Create( this );

			// Ingredient must not be None here: GetDescriptor then returns null, and SetAvailable
			// reads UpgradeLevel from it.
			SetAvailable( VegetableSaladIngredientManager.Instance.GetDescriptor( Ingredient ) );
		}

		void SetAvailable( VegetableSaladIngredientDescriptor descriptor )
		{
			// An upgrade level of 0 or less locks the site: it can't be grabbed and no upgrade
			// sprite is applied.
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

		public override float ComputePrice()
		{
			var descriptor = VegetableSaladIngredientManager.Instance.GetDescriptor( Ingredient );
			// None yields no descriptor, so its price is 0.
			return descriptor != null ? descriptor.Price : 0f;
		}
	}
}
