/*
 * Builds the plate that shows a customer's orders. Create instantiates the plate prefab and picks
 * the placeholder set for one, two or three orders. It then moves each order object onto its
 * placeholder and destroys the unused placeholders. Orders and placeholders pair by position,
 * which RemoveOrder relies on to gray out a served order together with its slot. Orders are moved
 * onto the OrderPlates sorting layer.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
	public class CustomerOrderPlate : MonoBehaviour
	{
		/// <summary>
		/// Placeholder slots for each possible order count. Create keeps one set and destroys the
		/// rest.
		/// </summary>
		public GameObject Rank1_Order1;
		public GameObject Rank2_Order1;
		public GameObject Rank2_Order2;
		public GameObject Rank3_Order1;
		public GameObject Rank3_Order2;
		public GameObject Rank3_Order3;

		/// <summary>
		/// The placeholders in use, paired by number with m_Order1..3. Unused ones stay null.
		/// </summary>
		GameObject m_OrderPlaceholder1;
		GameObject m_OrderPlaceholder2;
		GameObject m_OrderPlaceholder3;

		public static readonly string OrderPlatesLayer = "OrderPlates";

		/// <summary>
		/// White at 30% alpha. As a sprite tint it keeps the sprite's colours but makes it mostly
		/// transparent.
		/// </summary>
		public static readonly Color GrayedOutPlateColor = new Color(1.0f, 1.0f, 1.0f, 0.3f);

		BaseOrder m_Order1; // Instance of the first order in the plate (might be null if the caller does not have that many orders left)
		BaseOrder m_Order2; // Instance of the second order in the plate (might be null if the caller does not have that many orders left)
		BaseOrder m_Order3; // Instance of the third order in the plate (might be null if the caller does not have that many orders left)
		int m_Rank;

		/// <summary>
		/// Order counts other than 1 to 3 throw NotImplementedException. Orders keep their own
		/// scale, since resetScale is false.
		/// </summary>
		public static CustomerOrderPlate Create(Customer customer)
		{
			GameObject platePrefab = CustomerManager.Instance.OrderPlatePrefab;
			GameObject plateGameObject = Instantiate(platePrefab);
			CustomerOrderPlate plate = plateGameObject.GetComponent<CustomerOrderPlate>();
			int orderCount = customer.GetOrdersCount();
			switch(orderCount)
			{
				case 1:
					plate.m_OrderPlaceholder1 = plate.Rank1_Order1;
					plate.m_OrderPlaceholder2 = null;
					plate.m_OrderPlaceholder3 = null;
					plate.m_Order1 = customer.GetOrder(0);
					plate.m_Order2 = null;
					plate.m_Order3 = null;
					// Destroy removes objects only at the end of the frame, so the fields are also
					// nulled below to stop later use.
					ReparentAndClearLocalTransform(plate.m_OrderPlaceholder1, plate.m_Order1.gameObject, false);
					Destroy(plate.Rank2_Order1);
					Destroy(plate.Rank2_Order2);
					Destroy(plate.Rank3_Order1);
					Destroy(plate.Rank3_Order2);
					Destroy(plate.Rank3_Order3);
					plate.Rank2_Order1 = null;
					plate.Rank2_Order2 = null;
					plate.Rank3_Order1 = null;
					plate.Rank3_Order2 = null;
					plate.Rank3_Order3 = null;
					break;

				case 2:
					plate.m_OrderPlaceholder1 = plate.Rank2_Order1;
					plate.m_OrderPlaceholder2 = plate.Rank2_Order2;
					plate.m_OrderPlaceholder3 = null;
					plate.m_Order1 = customer.GetOrder(0);
					plate.m_Order2 = customer.GetOrder(1);
					plate.m_Order3 = null;
					ReparentAndClearLocalTransform(plate.m_OrderPlaceholder1, plate.m_Order1.gameObject, false);
					ReparentAndClearLocalTransform(plate.m_OrderPlaceholder2, plate.m_Order2.gameObject, false);
					Destroy(plate.Rank1_Order1);
					Destroy(plate.Rank3_Order1);
					Destroy(plate.Rank3_Order2);
					Destroy(plate.Rank3_Order3);
					plate.Rank1_Order1 = null;
					plate.Rank3_Order1 = null;
					plate.Rank3_Order2 = null;
					plate.Rank3_Order3 = null;
					break;

				case 3:
					plate.m_OrderPlaceholder1 = plate.Rank3_Order1;
					plate.m_OrderPlaceholder2 = plate.Rank3_Order2;
					plate.m_OrderPlaceholder3 = plate.Rank3_Order3;
					plate.m_Order1 = customer.GetOrder(0);
					plate.m_Order2 = customer.GetOrder(1);
					plate.m_Order3 = customer.GetOrder(2);
					ReparentAndClearLocalTransform(plate.m_OrderPlaceholder1, plate.m_Order1.gameObject, false);
					ReparentAndClearLocalTransform(plate.m_OrderPlaceholder2, plate.m_Order2.gameObject, false);
					ReparentAndClearLocalTransform(plate.m_OrderPlaceholder3, plate.m_Order3.gameObject, false);
					Destroy(plate.Rank1_Order1);
					Destroy(plate.Rank2_Order1);
					Destroy(plate.Rank2_Order2);
					plate.Rank1_Order1 = null;
					plate.Rank2_Order1 = null;
					plate.Rank2_Order2 = null;
					break;

				default:
					throw new System.NotImplementedException();
			}

			// Unused order slots are null, so only filled ones change layer.
			if (plate.m_Order1 != null) plate.m_Order1.SetSortingLayer(OrderPlatesLayer);
			if (plate.m_Order2 != null) plate.m_Order2.SetSortingLayer(OrderPlatesLayer);
			if (plate.m_Order3 != null) plate.m_Order3.SetSortingLayer(OrderPlatesLayer);

			return plate;
		}

		/// <summary>
		/// Matches by reference and fades the first matching slot. The order stays on the plate,
		/// grayed. An order not on this plate is ignored.
		/// </summary>
		public void RemoveOrder(BaseOrder order)
		{
			if (m_Order1 == order)
			{
				FadeOutOrderPlate(m_Order1, m_OrderPlaceholder1);
			}
			else if (m_Order2 == order)
			{
				FadeOutOrderPlate(m_Order2, m_OrderPlaceholder2);
			}
			else if (m_Order3 == order)
			{
				FadeOutOrderPlate(m_Order3, m_OrderPlaceholder3);
			}
		}

		/// <summary>
		/// Tints every sprite under the order and the first sprite found on the placeholder or its
		/// children. The placeholder must have one.
		/// </summary>
		void FadeOutOrderPlate(BaseOrder order, GameObject placeholder)
		{
			var bottomPlate = order.GetComponentsInChildren<SpriteRenderer>();
			foreach (var sr in bottomPlate)
				sr.color = GrayedOutPlateColor;

			var sprite = placeholder.GetComponentInChildren<SpriteRenderer>();
			sprite.color = GrayedOutPlateColor;
		}

		/// <summary>
		/// This overload also resets the child's scale to one.
		/// </summary>
		static void ReparentAndClearLocalTransform(GameObject parent, GameObject child)
		{
			ReparentAndClearLocalTransform(parent, child, true);
		}

		/// <summary>
		/// Rotation is set in world space, so the child ends up unrotated even under a rotated
		/// parent. The child is activated last, so an inactive order object appears once placed.
		/// </summary>
		static void ReparentAndClearLocalTransform(GameObject parent, GameObject child, bool resetScale)
		{
			child.transform.parent = parent.transform;
			if (resetScale)
			{
				child.transform.localScale = Vector3.one;
			}
			child.transform.localPosition = Vector3.zero;
			child.transform.rotation = Quaternion.identity;
			child.SetActive(true);
		}
	}
}
