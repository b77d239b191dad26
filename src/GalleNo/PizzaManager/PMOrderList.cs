/*
 * Shows a customer's order as a column of dish copies parented to this object. SetLayer and
 * SetOrders must be called before Create, which builds the copies, records the current scale as
 * the target and collapses the object to zero so that Update can grow it back. Update also runs a
 * per-dish highlight cycle: setting a highlight enlarges the dish for one frame, and the next
 * frame restores its list scale. Destroy and DestroyAll remove the copies and null their slots.
 */
using UnityEngine;
using GalleNo.PizzaManager;

namespace GalleNo.PizzaManager{
	public class PMOrderList : MonoBehaviour {
		static float foodSpace = 1.0f;
		static float foodScale = 0.9f;

		static float highlightScale = 1.0f;
		public SpriteRenderer orderBakground;
		public AudioSource orderSound;
		
		GameObject[] orders ;
		GameObject[] orderObject;
		int[] highlight;
		int layer;
		Vector3 defaultScale;

		void Start () {
			if (orderSound != null) {
				orderSound.Play ();
			}
		}
		void Update () {

			Vector3 newScale = this.gameObject.transform.localScale;

			// Each axis goes through PMApplicationData.Lerp with defaultScale as the target and 7
			// times the frame time as the factor, starting from zero after Create.
			newScale.x = PMApplicationData.Lerp (newScale.x, defaultScale.x, Time.deltaTime * 7 );
			newScale.y = PMApplicationData.Lerp (newScale.y, defaultScale.y, Time.deltaTime * 7 );
			newScale.z = PMApplicationData.Lerp (newScale.z, defaultScale.z, Time.deltaTime * 7 );

			this.gameObject.transform.localScale = newScale;
			for(int i = 0; i < highlight.Length; ++i)
			{
				// Slots whose dish was destroyed get their highlight cleared, so a highlight on an
				// empty slot is dropped.
				if(orderObject[i] == null)
				{
					highlight[i] = 0;
					continue;
				}
				// State 1 applies the highlight scale (1.0x the dish scale) and moves to 2; state
				// 2 restores the 0.9x list scale and ends at 0.
				if(highlight[i] == 1)
				{
					float scale = orderObject[i].GetComponent<PMFoodContainer>().GetScale() * highlightScale;
					orderObject[i].transform.localScale = new Vector3(scale, scale, 1);
					highlight[i] = 2;
				}
				else if(highlight[i] == 2)
				{
					float scale = orderObject[i].GetComponent<PMFoodContainer>().GetScale() * foodScale;
					orderObject[i].transform.localScale = new Vector3(scale, scale, 1);
					highlight[i] = 0;
				}
			}
		}
		
		public void SetLayer (int layer) {
			this.layer = layer;
		}
		
		public void SetOrders(GameObject[] orders){
			this.orders =  orders;
		}
		
		public void Create(){
			orderBakground.sortingOrder = layer;
			orderObject = new GameObject[orders.Length];
			highlight = new int[orders.Length];
			int size = orders.Length;
			// Centres the column on this object: with 3 dishes and spacing 1, initY is 1, so the
			// dishes sit at y offsets 1, 0 and -1.
			float initY = foodSpace * (size-1) / 2;
			for (int i = 0; i < size; i++) {
				GameObject obj = Instantiate(orders[i], this.gameObject.transform.position + new Vector3(0, initY - foodSpace * i, 0), Quaternion.identity);
				obj.transform.parent = this.gameObject.transform;
				// Dishes use one sorting order above the background so they draw on top of it.
				obj.GetComponent<SpriteRenderer>().sortingOrder = layer + 1;
				float scale = obj.GetComponent<PMFoodContainer>().GetScale() * foodScale;
				obj.transform.localScale = new Vector3(scale, scale, 1);
				orderObject[i] = obj;
			}

			defaultScale = this.gameObject.transform.localScale;
			this.gameObject.transform.localScale = new Vector3(0, 0, 0);
		}
		
		public void HighlightOrder(int id){
			highlight[id] = 1;
		}
		
		public GameObject GetOrder(int orderID){
			return orderObject[orderID];
		}
		
		/// <summary>
		/// The inner call passes a GameObject, so it resolves to Unity's Object.Destroy and not
		/// back to this int overload.
		/// </summary>
		public void Destroy(int orderID){
			Destroy(orderObject[orderID]);
			orderObject[orderID] = null;
		}
		
		public void DestroyAll(){
			for(int i=0; i<orderObject.Length; ++i)
			{
				Destroy(i);
			}
		}
	}
}
