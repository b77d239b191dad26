/*
 * Wraps one EquipmentItem whose category bits choose which ingredient manager owns the real
 * descriptor. Most EQ_ members go through EQ_GetDescriptor and read or change that descriptor.
 * When the category matches none of the five ingredient kinds, the descriptor is this object
 * itself. The class also keeps its own four per-level "discovered in gameplay" flags and saves
 * them as a bitmask next to the base class preferences.
 */
namespace GalleNo.SaladManager
{
	using UnityEngine;

	public class EquipmentUpgradeDescriptor : IngredientDescriptorBase
	{
		public EquipmentItem Item;
		public string EQ_TID;
		public bool EQ_NotifyAsDiscovered;
		
		/// <summary>
		/// Indexed by level 0 to 3. Any other index throws in EQ_MarkAsDiscoveredInGameplay and
		/// EQ_IsDiscoveredInGameplay.
		/// </summary>
		private bool[] CreatorLastDiscoveredInGameplayLevel = new bool[4];

		public EquipmentItem Type
		{
			get { return Item & EquipmentItem.BIT_TypeMask; }
		}

		public Sprite EQ_GetDefaultSprite()
		{
			return EQ_GetDescriptor().DefaultSprite;
		}

		/// <summary>
		/// The switch reads this instance's Type, which comes from the Item field. Each category
		/// case asks its manager for the ingredient decoded by the matching property below.
		/// </summary>
		public IngredientDescriptorBase EQ_GetDescriptor( EquipmentItem item )
		{
			switch ( Type )
			{
				case EquipmentItem.BIT_FruitSaladIngredient:
					return FruitSaladIngredientManager.Instance.GetDescriptor( FI_Ingredient );
				case EquipmentItem.BIT_VegetableSaladBaseIngredientBit:
					return VegetableSaladIngredientManager.Instance.GetDescriptor( VBI_Ingredient );
				case EquipmentItem.BIT_VegetableSaladIngredientBit:
					return VegetableSaladIngredientManager.Instance.GetDescriptor( VI_Ingredient );
				case EquipmentItem.BIT_FruitSaladToppingIngredientBit:
					return FruitSaladIngredientManager.Instance.GetDescriptor( FTI_Ingredient );
				case EquipmentItem.BIT_YoghurtIngredientBit:
					return YoghurtIngredientManager.Instance.GetDescriptor( YI_Ingredient );
				default:
					return this;
			}
		}
		
		public IngredientDescriptorBase EQ_GetDescriptor()
		{
			return EQ_GetDescriptor( Item );
		}

		public bool EQ_WasRecentlyDiscovered
		{
			get { return EQ_GetDescriptor().WasDiscoveredRecently; }
		}

		public bool EQ_IsAvailableFromGameStart
		{
			get { return EQ_GetDescriptor().IsAvailableFromGameStart; }
		}

		public int EQ_UpgradeLevelsCount
		{
			get { return EQ_GetDescriptor().GetUpgradeLevelsCount(); }
		}

		public bool EQ_WasDiscovered
		{
			get { return EQ_GetDescriptor().WasDiscovered; }
		}

		/// <summary>
		/// Zero-based index of the delegated upgrade level, so a level 0 descriptor gives -1.
		/// </summary>
		public int EQ_LevelIndex
		{
			get { return (int)EQ_GetDescriptor().UpgradeLevel - 1; }
		}
		
		public FruitSaladIngredient FI_Ingredient
		{
			get
			{
				// This checks only that the category bit is set. Clearing the type and index mask
				// bits then leaves the plain ingredient value, the reverse of
				// EquipmentHelpers.FromIngredient.
				if ( ( Item & EquipmentItem.BIT_FruitSaladIngredient ) != 0 )
				{
					return (FruitSaladIngredient) ( (int)Item & ~(int)( EquipmentItem.BIT_TypeMask | EquipmentItem.BIT_IndexMask ) );
				}

				return FruitSaladIngredient.None;
			}
		}

		public FruitSaladToppingIngredient FTI_Ingredient
		{
			get
			{
				if ( ( Item & EquipmentItem.BIT_FruitSaladToppingIngredientBit ) != 0 )
				{
					return (FruitSaladToppingIngredient) ( (int)Item & ~(int)( EquipmentItem.BIT_TypeMask | EquipmentItem.BIT_IndexMask ) );
				}

				return FruitSaladToppingIngredient.None;
			}
		}

		public YoghurtIngredient YI_Ingredient
		{
			get
			{
				if ( ( Item & EquipmentItem.BIT_YoghurtIngredientBit ) != 0 )
				{
					return (YoghurtIngredient) ( (int)Item & ~(int)( EquipmentItem.BIT_TypeMask | EquipmentItem.BIT_IndexMask ) );
				}

				return YoghurtIngredient.None;
			}
		}

		public VegetableSaladBaseIngredient VBI_Ingredient
		{
			get
			{
				if ( ( Item & EquipmentItem.BIT_VegetableSaladBaseIngredientBit ) != 0 )
				{
					return (VegetableSaladBaseIngredient)( (int)Item & ~(int)( EquipmentItem.BIT_TypeMask | EquipmentItem.BIT_IndexMask ) );
				}

				return VegetableSaladBaseIngredient.None;
			}
		}

		public VegetableSaladIngredient VI_Ingredient
		{
			get
			{
				if ( ( Item & EquipmentItem.BIT_VegetableSaladIngredientBit ) != 0 )
				{
					return (VegetableSaladIngredient) ( (int)Item & ~(int)( EquipmentItem.BIT_TypeMask | EquipmentItem.BIT_IndexMask ) );
				}

				return VegetableSaladIngredient.None;
			}
		}

		/// <summary>
		/// Price at upgrade level 0.
		/// </summary>
		public float EQ_GetPrice()
		{
			return EQ_GetPrice( 0 );
		}

		public float EQ_GetPrice( int i )
		{
			return EQ_GetDescriptor().GetPrice( (IngredientUpgradeLevel)i );
		}

		public float EQ_GetPortions()
		{
			return EQ_GetPortions( 0 );
		}

		public float EQ_GetPortions( int i )
		{
			return EQ_GetDescriptor().GetPortions( (IngredientUpgradeLevel)i );
		}

		public float EQ_GetUpgradePrice( int i )
		{
			return EQ_GetDescriptor().GetUpgradePrice( (IngredientUpgradeLevel)i );
		}

		/// <summary>
		/// Raises the delegated descriptor's level by one, which is this object itself only in the
		/// default category.
		/// </summary>
		public void EQ_UpgradeToNextLevel()
		{
			var descriptor = EQ_GetDescriptor();
			descriptor.UpgradeLevel = (IngredientUpgradeLevel) ( (int)descriptor.UpgradeLevel + 1 );
		}

		public void EQ_ResetPreferences( string keyPrefix )
		{
			EQ_GetDescriptor().ResetPreferences( keyPrefix );
		}

		public void EQ_CheckIfDiscovered()
		{
			EQ_GetDescriptor().CheckIfDiscovered();
		}

		public void EQ_MarkAsDiscovered()
		{
			EQ_GetDescriptor().MarkAsDiscovered();
		}

		public bool EQ_WasDiscoveredInGameplay
		{
			get { return EQ_GetDescriptor().WasDiscoveredInGameplay; }
		}
		public void EQ_MarkAsDiscoveredInGameplay()
		{
			EQ_GetDescriptor().MarkAsDiscoveredInGameplay();
		}

		/// <summary>
		/// Sets this object's flag for the level and also marks the delegated descriptor as
		/// discovered in gameplay.
		/// </summary>
		public void EQ_MarkAsDiscoveredInGameplay(int level)
		{
			CreatorLastDiscoveredInGameplayLevel[level] = true;
			EQ_GetDescriptor().MarkAsDiscoveredInGameplay();
		}

		public bool EQ_IsDiscoveredInGameplay(int level)
		{
			return CreatorLastDiscoveredInGameplayLevel[level];
		}

		public override void LoadFromPreferences( string keyPrefix )
		{
			base.LoadFromPreferences( keyPrefix );

			// Bit i holds the flag for index i, and an unset key reads as 0, meaning all four are
			// false.
			var flags = PlayerPrefs.GetInt(keyPrefix + "_WasDiscoveredLevel", 0 );
			CreatorLastDiscoveredInGameplayLevel[0] = ( ( flags & ( 1 << 0 ) ) != 0 );
			CreatorLastDiscoveredInGameplayLevel[1] = ( ( flags & ( 1 << 1 ) ) != 0 );
			CreatorLastDiscoveredInGameplayLevel[2] = ( ( flags & ( 1 << 2 ) ) != 0 );
			CreatorLastDiscoveredInGameplayLevel[3] = ( ( flags & ( 1 << 3 ) ) != 0 );
		}

		public override void SaveToPreferences(string keyPrefix)
		{
			base.SaveToPreferences( keyPrefix );

			// Packs the four flags into bits 0 to 3. For example, flags 0 and 2 set give 1 + 4 =
			// 5.
			int flags = 0;
			flags |= ( CreatorLastDiscoveredInGameplayLevel[0] ? 1 : 0) << 0;
			flags |= ( CreatorLastDiscoveredInGameplayLevel[1] ? 1 : 0) << 1;
			flags |= ( CreatorLastDiscoveredInGameplayLevel[2] ? 1 : 0) << 2;
			flags |= ( CreatorLastDiscoveredInGameplayLevel[3] ? 1 : 0) << 3;

			PlayerPrefs.SetInt(keyPrefix + "_WasDiscoveredLevel", flags );
		}

		/// <summary>
		/// Clears the four flags in memory only; nothing is written back until SaveToPreferences
		/// runs.
		/// </summary>
		public override void ResetPreferences( string keyPrefix )
		{
			base.ResetPreferences( keyPrefix );
			CreatorLastDiscoveredInGameplayLevel[0] = false;
			CreatorLastDiscoveredInGameplayLevel[1] = false;
			CreatorLastDiscoveredInGameplayLevel[2] = false;
			CreatorLastDiscoveredInGameplayLevel[3] = false;
		}
		
		public int EQ_UpgradeLevel
		{
			get
			{
				var descriptor = EQ_GetDescriptor();				
				return (int) descriptor.UpgradeLevel;
			}
		}
	}
}
