/*
 * Holds one upgrade descriptor for each decoration slot, loaded from XML and then reached through
 * the static Instance set in Awake. LoadFromXml must run before GetDescriptor, the Compute
 * methods, LoadPreferences or SavePreferences, because they all index the descriptor array it
 * builds. The Compute methods and GetUpgradeLevelStats add up values over the Plant, Chair, Lamp,
 * KitchenCounter and KitchenTable slots only, leaving out Wall, Floor and Ceiling. Reset checks
 * for an unbuilt array, so it is the only member here that can run before loading.
 */
using System.Xml;

namespace GalleNo.SaladManager
{
	using UnityEngine;

	public class DecorationUpgradeManager : MonoBehaviour
	{
		/// <summary>
		/// Filled by LoadFromXml in enum order, so the element for a DecorationItem sits at the
		/// item's numeric value minus one.
		/// </summary>
		private DecorationUpgradeDescriptor[] m_Decorations;

		public static DecorationUpgradeManager Instance { get; private set; }

		/// <summary>
		/// Returns null for None. Any other item maps to array slot value minus one, so a value of
		/// 1 reads element 0. A value past the eighth slot throws IndexOutOfRangeException.
		/// </summary>
		public DecorationUpgradeDescriptor GetDescriptor( DecorationItem item )
		{
			if ( item == DecorationItem.None )
			{
				return null;
			}

			int index = (int)( item - 1 );
			var descriptor = m_Decorations[ index ];

			return descriptor;
		}

		void Awake()
		{
			Instance = this;
		}

		public void LoadFromXml( XmlElement root )
		{
			// The order of this list must follow the DecorationItem enum order, because
			// GetDescriptor finds entries by enum value rather than by searching. Each descriptor
			// reads its own child element of root.
			m_Decorations = new[]
			{
				new DecorationUpgradeDescriptor( DecorationItem.Wall, "TID_UPGRADE_5" ).LoadFromXml( root["DecorationWall"] ),
				new DecorationUpgradeDescriptor( DecorationItem.Floor, "TID_UPGRADE_5" ).LoadFromXml( root["DecorationFloor"] ),
				new DecorationUpgradeDescriptor( DecorationItem.Ceiling, "TID_UPGRADE_5" ).LoadFromXml( root["DecorationCeiling"] ),
				new DecorationUpgradeDescriptor( DecorationItem.Plant, "TID_UPGRADE_6" ).LoadFromXml( root["DecorationPlant"] ),
				new DecorationUpgradeDescriptor( DecorationItem.Chair, "TID_UPGRADE_7" ).LoadFromXml( root["DecorationChair"] ),
				new DecorationUpgradeDescriptor( DecorationItem.Lamp, "TID_UPGRADE_8" ).LoadFromXml( root["DecorationLamp"] ),
				new DecorationUpgradeDescriptor( DecorationItem.KitchenCounter, "TID_UPGRADE_9" ).LoadFromXml( root["DecorationCounter"] ),
				new DecorationUpgradeDescriptor( DecorationItem.KitchenTable, "TID_UPGRADE_10" ).LoadFromXml( root["DecorationTables"] ),
			};

			// Every slot starts with Level1 unlocked as soon as it is loaded, before any saved
			// preferences are applied.
			for ( var i = 0; i < m_Decorations.Length; i++ )
			{
				m_Decorations[ i ].UnlockLevel( DecorationUpgradeLevel.Level1 );
			}
		}

		public float ComputeUpgradeWaitingTime()
		{
			float value = 0;
			value += GetDescriptor( DecorationItem.Plant ).GetAvailableWaitingTime();
			value += GetDescriptor( DecorationItem.Chair ).GetAvailableWaitingTime();
			value += GetDescriptor( DecorationItem.Lamp ).GetAvailableWaitingTime();
			value += GetDescriptor( DecorationItem.KitchenCounter ).GetAvailableWaitingTime();
			value += GetDescriptor( DecorationItem.KitchenTable ).GetAvailableWaitingTime();
			return value;
		}

		public float ComputeAllWaitingTime()
		{
			float value = 0;
			value += GetDescriptor( DecorationItem.Plant ).GetAllWaitingTime();
			value += GetDescriptor( DecorationItem.Chair ).GetAllWaitingTime();
			value += GetDescriptor( DecorationItem.Lamp ).GetAllWaitingTime();
			value += GetDescriptor( DecorationItem.KitchenCounter ).GetAllWaitingTime();
			value += GetDescriptor( DecorationItem.KitchenTable ).GetAllWaitingTime();
			return value;
		}

		public float ComputeUpgradeTipAmount()
		{
			float value = 0;
			value += GetDescriptor( DecorationItem.Plant ).GetAvailableTipAmount();
			value += GetDescriptor( DecorationItem.Chair ).GetAvailableTipAmount();
			value += GetDescriptor( DecorationItem.Lamp ).GetAvailableTipAmount();
			value += GetDescriptor( DecorationItem.KitchenCounter ).GetAvailableTipAmount();
			value += GetDescriptor( DecorationItem.KitchenTable ).GetAvailableTipAmount();
			return value;
		}

		public float ComputeAllUpgradeTipAmount()
		{
			float value = 0;
			value += GetDescriptor( DecorationItem.Plant ).GetAllTipAmount();
			value += GetDescriptor( DecorationItem.Chair ).GetAllTipAmount();
			value += GetDescriptor( DecorationItem.Lamp ).GetAllTipAmount();
			value += GetDescriptor( DecorationItem.KitchenCounter ).GetAllTipAmount();
			value += GetDescriptor( DecorationItem.KitchenTable ).GetAllTipAmount();
			return value;
		}

		public float ComputeMaxUpgradeTipAmount()
		{
			float value = 0;
			value += GetDescriptor( DecorationItem.Plant ).GetMaxTipAmount();
			value += GetDescriptor( DecorationItem.Chair ).GetMaxTipAmount();
			value += GetDescriptor( DecorationItem.Lamp ).GetMaxTipAmount();
			value += GetDescriptor( DecorationItem.KitchenCounter ).GetMaxTipAmount();
			value += GetDescriptor( DecorationItem.KitchenTable ).GetMaxTipAmount();
			return value;
		}

		public float ComputeMaxWaitingTime()
		{
			float value = 0;
			value += GetDescriptor( DecorationItem.Plant ).GetMaxWaitingTime();
			value += GetDescriptor( DecorationItem.Chair ).GetMaxWaitingTime();
			value += GetDescriptor( DecorationItem.Lamp ).GetMaxWaitingTime();
			value += GetDescriptor( DecorationItem.KitchenCounter ).GetMaxWaitingTime();
			value += GetDescriptor( DecorationItem.KitchenTable ).GetMaxWaitingTime();
			return value;
		}

		/// <summary>
		/// total is a fixed 15 (1 + 1 + 2 + 5 + 6). It is not computed from the descriptors, so it
		/// must be edited by hand if their level counts change.
		/// </summary>
		public void GetUpgradeLevelStats( out float total, out float current )
		{
			total = 1 + 1 + 2 + 5 + 6;
			current = 0;
			// Plant, Chair and Lamp add their Level cast to int, so their current level's enum
			// value counts as the number of steps reached.
			current += (int)GetDescriptor(DecorationItem.Plant).Level;
			current += (int)GetDescriptor(DecorationItem.Chair).Level;
			current += (int)GetDescriptor(DecorationItem.Lamp).Level;
			// Counter and table are counted per unlocked level instead, starting at level 1. For
			// example, a counter with levels 1 and 2 unlocked adds 2.
			for (int i = 1; i < DecorationUpgradeDescriptor.MaxLevelsCount; i++)
			{
				current += GetDescriptor(DecorationItem.KitchenCounter).IsLevelUnlocked((DecorationUpgradeLevel) i) ? 1 : 0;
				current += GetDescriptor(DecorationItem.KitchenTable).IsLevelUnlocked((DecorationUpgradeLevel)i) ? 1 : 0;
			}
		}
		
		public void LoadPreferences()
		{
			for( int i = 0; i < m_Decorations.Length; i++ )
			{
				var descriptor = m_Decorations[ i ];
				descriptor.LoadPreferences();
			}
		}

		public void SavePreferences()
		{
			for ( int i = 0; i < m_Decorations.Length; i++ )
			{
				var descriptor = m_Decorations[ i ];
				descriptor.SavePreferences();
			}
		}

		public void Reset()
		{
			// Guarded so Reset can run before LoadFromXml has built the array.
			if ( m_Decorations != null )
			{
				for ( int i = 0; i < m_Decorations.Length; i++ )
				{
					var descriptor = m_Decorations[ i ];
					descriptor.Reset();
				}
			}
		}
	}
}
