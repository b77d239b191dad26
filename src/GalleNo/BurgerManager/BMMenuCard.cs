/*
 * Keeps the menu's dish objects, with their BMFoodContainer components cached at Awake under the
 * same indices. It counts orderable dishes, refreshes prices, finds a dish by order ID, and builds
 * a new copy of the first dish whose ingredients match a given container.
 */
using UnityEngine;

namespace GalleNo.BurgerManager
{
public class BMMenuCard : MonoBehaviour {
	public GameObject[]				dishes;
	
	private BMFoodContainer[]		containers;
	private int						availableSize;
	
	void Awake()
	{
		containers = new BMFoodContainer[ dishes.Length ];

		for( int i = 0; i < dishes.Length; i++ )
		{
			containers[ i ] = dishes[i].GetComponent<BMFoodContainer>();				
		}
	}

	/// <summary>
	/// Ingredient availability is refreshed first. GetAvailableSize then reports the count from the
	/// most recent call.
	/// </summary>
	public void UpdateAvailableDishes()
	{
		BMIngredients.UpdateAvailable();
		availableSize = 0;
		for( int c = 0; c < dishes.Length; c++)
		{
			if( IsAvailable( c ) ) availableSize++;
		}
	}
	
	public void UpdateFoodCurrentPrice()
	{
		for( int c = 0; c < containers.Length; c++)
		{
			containers[c].UpdatePrice();
		}
	}
	
	public void UpdateFoodPrice( int id)
	{
		for( int c = 0; c < containers.Length; c++)
		{
			containers[c].UpdatePrice( id );	
		}
	}
	
	public GameObject GetDish( int orderID )
	{
		// An ID of zero or below returns null without searching. Otherwise the first matching
		// container wins.
		if( orderID > 0)
			for( int c = 0; c < containers.Length; c++)
			{
				if( containers[c].orderID == orderID) return dishes[c];		
			}
		return null;
	}
	
	public GameObject FindDish( BMFoodContainer temp )
	{
		int size = containers.Length;
		for(int c = 0; c < size; c++)
		{
			// The result is a fresh instance, not the menu's own object. The first match in array
			// order is used.
			if( dishes[c] != null && containers[c].CompareIngredients( temp ) ) 
			return GameObject.Instantiate( dishes[c] );
		}		
		return null;	
	}
	
	public GameObject FindDishState( BMFoodContainer temp, int state )
	{
		int size = containers.Length;
		for(int c = 0; c < size; c++)
		{
			if( dishes[c] != null && containers[c].CompareIngredientsAndState( temp, state ) ) 
			return GameObject.Instantiate( dishes[c] );
		}		
		return null;	
	}
	
	public bool IsAvailable( int id )
	{
		// A dish counts only if it is both orderable and currently available.
		if(containers[ id ].canOrder && containers[ id ].IsAvailable())
		{
			return true;
		}
		return false;
	}
	
	public int GetAvailableSize()
	{
		return availableSize;
	}
    
    
}}
