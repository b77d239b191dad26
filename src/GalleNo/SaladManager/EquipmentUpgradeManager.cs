/*
 * Holds the equipment descriptors in one array per ingredient category plus a general Items array,
 * and is reached through the static Instance. GetDescriptor decodes an EquipmentItem into its
 * category array and slot. ApplyForEach visits every array and drives the discovery queries.
 * Preferences are loaded, saved and reset only for the general Items array, under keys built from
 * each item's Item value.
 */
using System.Linq;

namespace GalleNo.SaladManager
{
	using System;
	using System.Collections.Generic;
	using System.Xml;
	
	using UnityEngine;
	
	public class EquipmentUpgradeManager : MonoBehaviour
	{
		public EquipmentUpgradeDescriptor[] Items;
		public EquipmentUpgradeDescriptor[] VBI_Items;
		public EquipmentUpgradeDescriptor[] VI_Items;
		public EquipmentUpgradeDescriptor[] FI_Items;
		public EquipmentUpgradeDescriptor[] FIT_Items;
		public EquipmentUpgradeDescriptor[] YI_Items;

		public static EquipmentUpgradeManager Instance { get; private set; }

		void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// Only child elements named CreationSite are used. Their Type attribute must be present,
		/// or reading Value throws. If parsing fails it falls back to EquipmentItem.None.
		/// </summary>
		public void LoadDescriptorsFromXml( XmlElement element )
		{
			for ( int i = 0; i < element.ChildNodes.Count; i++ )
			{
				var node = element.ChildNodes[i] as XmlElement;
				if ( node != null && node.Name == "CreationSite" )
				{
					string typeName = node.Attributes[ "Type" ].Value;
					var type = IngredientDescriptorBase.TryParseIngredient( typeName, EquipmentItem.None );
					var descriptor = GetDescriptor( type );
					descriptor.LoadFromXml( node );
				}
			}
		}

		public bool IsAvailable( EquipmentItem item )
		{
			var descriptor = GetDescriptor( item );
			return descriptor.EQ_WasDiscovered;
		}

		/// <summary>
		/// The category bits choose the array. The stripped ingredient value minus one is the slot,
		/// so ingredient value 1 reads element 0. Any value with no matching category bits goes to
		/// Items.
		/// </summary>
		public EquipmentUpgradeDescriptor GetDescriptor( EquipmentItem item )
		{
			var type = item & EquipmentItem.BIT_TypeMask;
			int index = ( (int)item & ~(int)( EquipmentItem.BIT_TypeMask | EquipmentItem.BIT_IndexMask ) ) - 1;

			switch ( type )
			{
				case EquipmentItem.BIT_FruitSaladIngredient:
					return FI_Items[ index ];
				case EquipmentItem.BIT_VegetableSaladBaseIngredientBit:
					return VBI_Items[ index ];
				case EquipmentItem.BIT_VegetableSaladIngredientBit:
					return VI_Items[ index ];
				case EquipmentItem.BIT_FruitSaladToppingIngredientBit:
					return FIT_Items[ index ];
				case EquipmentItem.BIT_YoghurtIngredientBit:
					return YI_Items[ index ];
				default:
					return Items[ index ];
			}
		}

		public void MarkAsDiscovered()
		{
			ApplyForEach( item => item.EQ_MarkAsDiscovered() );
		}

		public void CheckIfDiscovered()
		{
			ApplyForEach( item => item.EQ_CheckIfDiscovered() );
		}

		/// <summary>
		/// Visits arrays in this order: Items, FI, VBI, VI, FIT, YI. All six must be non-null.
		/// </summary>
		void ApplyForEach( Action < EquipmentUpgradeDescriptor > action )
		{
			for( int i = 0; i < Items.Length; i++ )
			{
				    action( Items[ i ] );
			}
			for( int i = 0; i < FI_Items.Length; i++ )
			{
				action( FI_Items[ i ] );
			}
			for( int i = 0; i < VBI_Items.Length; i++ )
			{
				    action( VBI_Items[ i ] );
			}
			for( int i = 0; i < VI_Items.Length; i++ )
			{
				    action( VI_Items[ i ] );
			}
			for( int i = 0; i < FIT_Items.Length; i++ )
			{
				    action( FIT_Items[ i ] );
			}
			for( int i = 0; i < YI_Items.Length; i++ )
			{
				    action( YI_Items[ i ] );
			}
		}

		/// <summary>
		/// Appends to the caller's list without clearing it. An item qualifies when it was recently
		/// discovered, is not available from game start and is flagged to notify.
		/// </summary>
		public void DetectRecentlyDiscovered( List < EquipmentUpgradeDescriptor > items )
		{
			ApplyForEach( item =>
			{
				if ( item.EQ_WasRecentlyDiscovered && !item.EQ_GetDescriptor().IsAvailableFromGameStart && item.EQ_NotifyAsDiscovered )
				{
					items.Add( item );
				}
			} );
		}

		/// <summary>
		/// Checks the same three conditions as DetectRecentlyDiscovered but returns only whether
		/// any item matched. It visits every item even after finding a match.
		/// </summary>
		public bool HasAnyRecentlyDiscovered()
		{
			bool result = false;
			ApplyForEach( item =>
			{
				if ( item.EQ_WasRecentlyDiscovered && !item.EQ_GetDescriptor().IsAvailableFromGameStart && item.EQ_NotifyAsDiscovered )
				{
					result = true;
				}
			} );

			return result;
		}

		public bool HasAnythingDiscoveredInGameplay()
		{
			bool result = false;
			ApplyForEach( item =>
			{
				if ( item.EQ_WasDiscoveredInGameplay )
				{
					result = true;
				}
			} );

			return result;
		}

		public void LoadPreferences()
		{
			for ( int i = 0; i < Items.Length; i++ )
			{
				Items[ i ].LoadFromPreferences("SL_ConstructionSite_" + Items[ i ].Item );
			}
		}

		public void SavePreferences()
		{
			for ( int i = 0; i < Items.Length; i++ )
			{
				Items[ i ].SaveToPreferences("SL_ConstructionSite_" + Items[ i ].Item );
			}
		}

		public void Reset()
		{
			for ( int i = 0; i < Items.Length; i++ )
			{
				Items[ i ].EQ_ResetPreferences("SL_ConstructionSite_" + Items[ i ].Item );
			}
		}

		/// <summary>
		/// Only descriptors flagged EQ_NotifyAsDiscovered count. Each adds its level index, clamped
		/// at 0, to current and its level count minus one to total. For example, 4 levels at
		/// UpgradeLevel 2 adds 1 to current and 3 to total.
		/// </summary>
		public void GetUpgradeLevelStats( out float total, out float current )
		{
			total = 0;
			current = 0;
			for ( int i = 0; i < Items.Length; i++ )
			{
				var descriptor = Items[ i ];
				if ( descriptor.EQ_NotifyAsDiscovered )
				{
					current += Mathf.Max( 0, descriptor.EQ_LevelIndex );
					total += descriptor.EQ_UpgradeLevelsCount - 1;
				}
			}
			for ( int i = 0; i < VBI_Items.Length; i++ )
			{
				var descriptor = VBI_Items[ i ];
				if ( descriptor.EQ_NotifyAsDiscovered )
				{
					current += Mathf.Max( 0, descriptor.EQ_LevelIndex );
					total += descriptor.EQ_UpgradeLevelsCount - 1;
				}
			}
			for ( int i = 0; i < VI_Items.Length; i++ )
			{
				var descriptor = VI_Items[ i ];
				if ( descriptor.EQ_NotifyAsDiscovered )
				{
					current += Mathf.Max( 0, descriptor.EQ_LevelIndex );
					total += descriptor.EQ_UpgradeLevelsCount - 1;
				}
			}
			for ( int i = 0; i < FI_Items.Length; i++ )
			{
				var descriptor = FI_Items[ i ];
				if ( descriptor.EQ_NotifyAsDiscovered )
				{
					current += Mathf.Max( 0, descriptor.EQ_LevelIndex );
					total += descriptor.EQ_UpgradeLevelsCount - 1;
				}
			}
			for ( int i = 0; i < FIT_Items.Length; i++ )
			{
				var descriptor = FIT_Items[ i ];
				if ( descriptor.EQ_NotifyAsDiscovered )
				{
					current += Mathf.Max( 0, descriptor.EQ_LevelIndex );
					total += descriptor.EQ_UpgradeLevelsCount - 1;
				}
			}
			for ( int i = 0; i < YI_Items.Length; i++ )
			{
				var descriptor = YI_Items[ i ];
				if ( descriptor.EQ_NotifyAsDiscovered )
				{
					current += Mathf.Max( 0, descriptor.EQ_LevelIndex );
					total += descriptor.EQ_UpgradeLevelsCount - 1;
				}
			}
			
			Debug.LogFormat("C: {0}, T: {1}", current, total );
		}
	}
}
