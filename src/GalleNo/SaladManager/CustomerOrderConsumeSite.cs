using UnityEngine;

namespace GalleNo.SaladManager
{
	/// <summary>
	/// A construction site for customer order that accepts only a certain
	/// type of order
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
	public class CustomerOrderConsumeSite : ConstructionSite
	{
		public BaseOrder CustomerOrder;

		public CustomerOrderPlate OrderPlate;

		/// <summary>
		/// Only a BaseOrder with the same ingredients as this customer's order can be dropped here.
		/// </summary>
		protected override bool CanDropObject(GameObject dropObject, GameObject dropSite)
		{
			BaseOrder order = dropObject.GetComponent<BaseOrder>();
			if (order != null)
			{
				return CustomerOrder.CompareIngredients(order);
			}
			return false;
		}

		protected override bool OnDropObject(GameObject dropObject, GameObject dropSite)
		{
			// Update the gameplay manager
			OrderConstructionSite orderConstructionSite = DragAndDropManager.Instance.DropSource.GetComponent<OrderConstructionSite>();

			// Money is earned only when the order comes from an OrderConstructionSite. The base
			// handling runs for any source.
			if (orderConstructionSite != null)
			{
				BaseOrder order = dropObject.GetComponent<BaseOrder>();
				// The price is computed before CreateEmpty runs on the source site.
				int money = order.ComputePrice();

				// Gain the money
				GameplayManager.Instance.AddMoney(money, gameObject);

				// Inform the site that the order has been dropped
				orderConstructionSite.CreateEmpty();
			}

			return base.OnDropObject(dropObject, dropSite);
		}
	}
}
