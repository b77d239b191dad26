/*
 * Shows one customer's order as a background sprite with copies of the ordered dishes stacked on
 * it. The caller sets the layer and dish prefabs, then calls Create, which builds the copies and
 * starts the bubble at zero scale. Update rescales it each frame and runs a one-frame highlight
 * per dish. Slots are addressed by their position in the orders array.
 */
using UnityEngine;

namespace GalleNo.SushiManager
{
    public class BMOrderList : MonoBehaviour
    {
        public SpriteRenderer orderBakground;

        private GameObject[] orders;
        private GameObject[] orderObject;

        /// <summary>
        /// Per slot: 0 idle, 1 requested by HighlightOrder, 2 shown for one frame and due to return
        /// to normal size.
        /// </summary>
        private int[] highlight;

        public AudioSource orderSound;
        
        private int layer;
        private Vector3 defaultScale;

        static float foodSpace = 1.1f;
        static float foodScale = 0.9f;

        static float highlightScale = 1.0f;

        void Start()
        {
            if (orderSound != null)
            {
                orderSound.Play();
            }
        }

        void Update()
        {
            // Passes the current scale, the size saved by Create and 7 times the frame time to
            // BMApplicationData.Lerp for each axis, starting from the zero scale Create set.
            // Create must run before the first Update because defaultScale and highlight are set
            // there.
            Vector3 s = gameObject.transform.localScale;
            s.x = BMApplicationData.Lerp(s.x, defaultScale.x, Time.deltaTime * 7.0f);
            s.y = BMApplicationData.Lerp(s.y, defaultScale.y, Time.deltaTime * 7.0f);
            s.z = BMApplicationData.Lerp(s.z, defaultScale.z, Time.deltaTime * 7.0f);
            gameObject.transform.localScale = s;

            for (int i = 0; i < highlight.Length; i++)
            {
                if (orderObject[i] == null)
                {
                    highlight[i] = 0;
                    continue;
                }
                // With GetScale 2, a highlighted dish is drawn at 2.0 for one frame, then at 1.8
                // (0.9 times) on the next.
                if (highlight[i] == 1)
                {
                    float nScale = orderObject[i].GetComponent<BMFoodContainer>().GetScale() * highlightScale;
                    orderObject[i].transform.localScale = new Vector3(nScale, nScale, 1.0f);
                    highlight[i] = 2;
                }
                else if (highlight[i] == 2)
                {
                    float nScale = orderObject[i].GetComponent<BMFoodContainer>().GetScale() * foodScale;
                    orderObject[i].transform.localScale = new Vector3(nScale, nScale, 1.0f);
                    highlight[i] = 0;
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

            int length = orders.Length;

            // Centers the column on the object: for three dishes dToCenter is 1.1, so the dishes
            // sit at y offsets 1.1, 0 and -1.1.
            float dToCenter = foodSpace * (length - 1) / 2.0f;

            for (int i = 0; i < length; i++)
            {
                GameObject temp = Instantiate(orders[i], gameObject.transform.position + new Vector3(0, dToCenter - foodSpace * i, 0), Quaternion.identity);
                temp.transform.parent = gameObject.transform;
                temp.GetComponent<SpriteRenderer>().sortingOrder = layer + 1;

                float nScale = temp.GetComponent<BMFoodContainer>().GetScale() * foodScale;

                temp.transform.localScale = new Vector3(nScale, nScale, 1.0f);
                orderObject[i] = temp;
            }

			// The size must be saved before zeroing, since Update rescales toward it.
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

        /// <summary>
        /// Nulling the slot lets Update and GetOrder treat the dish as gone before Unity removes
        /// the object at the end of the frame.
        /// </summary>
        public void Destroy(int orderID)
        {
            Destroy(orderObject[orderID]);
            orderObject[orderID] = null;
        }

        public void DestroyAll()
        {
            for (int i = 0; i < orderObject.Length; i++)
            {
                Destroy(i);
            }
        }
    }
}
