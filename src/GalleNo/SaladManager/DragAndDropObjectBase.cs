/*
 * Abstract MonoBehaviour base that makes subclasses apply a sorting layer given by name.
 */
namespace GalleNo.SaladManager
{
	using UnityEngine;

	public abstract class DragAndDropObjectBase : MonoBehaviour
	{
		public abstract void SetSortingLayer( string layerName );
	}
}
