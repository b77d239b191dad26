/*
 * Shows a customer's order as a vertical stack of dish copies that pops open from zero scale. Call
 * SetLayer and SetOrders before Create, since Update reads the arrays that Create builds.
 * HighlightOrder briefly enlarges one dish. Destroy and DestroyAll remove the copies but leave the
 * background.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager
{
	public class BMOrderList : MonoBehaviour
	{
        static float foodSpace = 1.1f;
        static float foodScale = 1.1f;
        static float highlightScale = 1.2f;
		
		public SpriteRenderer orderBakground;
        public AudioSource orderSound;

        GameObject[] orders;
        GameObject[] orderObject;

        /// <summary>
        /// Per-slot state: 0 is idle, 1 is highlight requested, 2 is enlarged and waiting to shrink
        /// back.
        /// </summary>
        int[] highlight;

        int layer;

        Vector3 defaultScale;
		
		void Start () 
		{
            if (orderSound != null)
            {
                orderSound.Play();
            }
		}
			
		void Update () 
		{
            //ANIMAZIONE APERURA MENU
            {
                Vector3 localScale = gameObject.transform.localScale;
                // Moves each axis towards the scale saved in Create at a rate of 7 times the frame
                // time, so the zero scale set there grows back.
                localScale.x = BMApplicationData.Lerp(localScale.x, defaultScale.x, Time.deltaTime * 7.0f);
                localScale.y = BMApplicationData.Lerp(localScale.y, defaultScale.y, Time.deltaTime * 7.0f);
                localScale.z = BMApplicationData.Lerp(localScale.z, defaultScale.z, Time.deltaTime * 7.0f);

                gameObject.transform.localScale = localScale;
            }
            {
                for(int i=0; i<highlight.Length; i++)
                {
                    if(orderObject[i] == null)
                    {
                        highlight[i] = 0;
                        continue;
                    }
                    // A highlight lasts one frame: state 1 enlarges by 1.2 and sets 2, and the
                    // next frame restores the 1.1 scale and sets 0.
                    if(highlight[i] == 1)
                    {
                        float scale = orderObject[i].GetComponent<BMFoodContainer>().GetScale() * highlightScale;
                        orderObject[i].transform.localScale = new Vector3(scale, scale, 1.0f);
                        highlight[i] = 2;
                    }
                    else if(highlight[i] == 2)
                    {
                        float scale = orderObject[i].GetComponent<BMFoodContainer>().GetScale() * foodScale;
                        orderObject[i].transform.localScale = new Vector3(scale, scale, 1.0f);
                        highlight[i] = 0;
                    }
                }
            }
		}
		
        public void SetLayer(int layer)
		{
            this.layer = layer;
		}

        public void SetOrders(GameObject[] orders)
		{
			this.orders = orders;
		}

        public void Create()
		{
            orderBakground.sortingOrder = layer;
            orderObject = new GameObject[orders.Length];
            highlight = new int[orders.Length];

            int size = orders.Length;
			// Centres the stack on the object. With three dishes, the centre is 1.1, so the
			// offsets are 1.1, 0 and -1.1.
			float center = foodSpace*(size-1)/2.0f;

			for(int i=0; i<size; i++)
			{
				GameObject temp = Instantiate(orders[i], gameObject.transform.position+new Vector3(0, center - foodSpace*i, 0), Quaternion.identity);
				temp.transform.parent = gameObject.transform;
                // Dishes draw one sorting order above the background so they stay visible on top
                // of it.
                temp.GetComponent<SpriteRenderer>().sortingOrder = layer + 1;
                float scale = temp.GetComponent<BMFoodContainer>().GetScale() * foodScale;
                temp.transform.localScale = new Vector3(scale, scale, 1.0f);
				orderObject[i] = temp;
			}

            // Saves the scale before zeroing it, so Update has a target to grow back to.
            defaultScale = gameObject.transform.localScale;

            gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		}

        public void HighlightOrder(int id)
        {
            highlight[id] = 1;
        }

		public GameObject GetOrder(int orderID)
		{
			return orderObject[orderID];
		}

		public void Destroy(int orderID)
		{
			// The GameObject argument selects Unity's Object.Destroy, not this int overload. The
			// slot is then nulled so Update clears its highlight.
			Destroy(orderObject[orderID]);
			orderObject[orderID] = null;
		}

        public void DestroyAll()
        {
            for(int i=0; i<orderObject.Length; i++)
            {
                Destroy(i);
            }
        }
	}
}
