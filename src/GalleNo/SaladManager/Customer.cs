/*
 * Runs one customer. The customer walks from a start point to a waiting place, asks for one or
 * more orders, and waits on a timer that orders add time to. Then the customer pays and walks off.
 * Initialize sets up the positions, builds the inactive order objects and sets the patience.
 * FixedUpdate moves the customer, counts down patience, swaps faces and eyes, and handles
 * delivered orders. A drop from an OrderConstructionSite is matched against the remaining orders,
 * and RemoveCompatibleOrder adds up the money. MoveAway runs once: it tears down the plate, the
 * timer and the orders, puts pay and tips on the money place, and sends the customer to the end
 * point, where FixedUpdate destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalleNo.SaladManager
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class Customer : ConstructionSite
    {
        /// <summary>
        /// Sorting order base for the customer while it waits. The walking layer is worked out per
        /// customer in Initialize.
        /// </summary>
        public const int Layer_FrontLayer = -10;
        int Layer_MoveLayer = -20;

        public float MoveSpeed;
        public float BodyHeight;
        public SpriteRenderer BodySprite;
        public SpriteRenderer HeadSprite;
        public SpriteRenderer FaceSprite;
        public GameObject Eyes;
        public GameObject EyesClosed;
        public Sprite[] Faces;
        public string[] AnimationsName;

        Animator m_EyesAnimator;
        float m_WaitingTime;
        float m_AddTime;

        Vector2 m_StartPosition;
        Vector2 m_WaitPosition;
        Vector2 m_EndPosition;

        Vector2 m_MoveVector;
        Vector2 m_TempDest;
        Vector3 m_TempPosition;

        int m_CurrFace;
        int m_FaceTypes;
        float m_BlinkDelay;
        float m_DelayAnim;
        float m_StartTime;
        /// <summary>
        /// Used only as a flag: a positive value means the half-patience angry voice has not played
        /// yet.
        /// </summary>
        float m_WaitingAngrySound;

        public int CustomerType;
        LevelCustomerDescriptor m_CustomerDescriptor;
        CustomerOrderPlate m_OrderPlate;
        CustomerOrderTimer m_OrderTimer;
        GameObject m_CustomerPlace;
        MoneyPlaceConstructionSite m_MoneyPlace;

        // Current motion state of the customer.
        Vector3 m_CurrentPosition;
        Vector3 m_CurrentDestination;
        Vector3 m_MoveDirection;
        bool m_IsMoving;
        bool m_IsLeaving;
        float m_MoneyForOrders;
        int m_OrdersCount;
        int m_OrdersReceived;
        int m_OrdersDone;

        List<BaseOrder> m_Orders;

        /// <summary>
        /// Returns the first slot that is not empty and whose ingredients match. Served slots are
        /// set to null rather than removed, so the indices stay the same.
        /// </summary>
        BaseOrder FindCompatibleOrder(BaseOrder order, out int index)
        {
            for (int i = 0; i < m_Orders.Count; i++)
            {
                BaseOrder o = m_Orders[i];
                if (o != null)
                {
                    if (o.CompareIngredients(order))
                    {
                        index = i;
                        return o;
                    }
                }
            }
            index = -1;
            return null;
        }

        /// <summary>
        /// Accepts any dragged object that has a BaseOrder, whatever its contents. The real match
        /// happens in OnDropObject.
        /// </summary>
        protected override bool CanDropObject(GameObject dropObject, GameObject dropSite)
        {
            BaseOrder order = dropObject.GetComponent<BaseOrder>();
            if (order != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only drops that come from an OrderConstructionSite are served. The source site is
        /// emptied only when a matching order was found, so a wrong order stays where it was.
        /// </summary>
        protected override bool OnDropObject(GameObject dropObject, GameObject dropSite)
        {
            var orderDropSite = DragAndDropManager.Instance.DropSource.GetComponent<OrderConstructionSite>();
            if (orderDropSite != null)
            {
                TutorialSystem.Instance.HandleGameplayAction(dropSite, gameObject, TutorialAction.GiveCustomer);

                BaseOrder order = dropObject.GetComponent<BaseOrder>();
                if (RemoveCompatibleOrder(order))
                {
                    orderDropSite.CreateEmpty();
                }
            }

            return base.OnDropObject(dropObject, dropSite);
        }

        /// <summary>
        /// Adds the matched order's price to the running total, clears its slot, takes it off the
        /// plate and counts it as received. FixedUpdate picks up the new count on its next step.
        /// </summary>
        bool RemoveCompatibleOrder(BaseOrder order)
        {
            int index = -1;
            BaseOrder orderStub = FindCompatibleOrder(order, out index);
            if (orderStub != null)
            {
                int price = orderStub.ComputePrice();
                m_MoneyForOrders += price;
                m_Orders[index] = null;
                m_OrderPlate.RemoveOrder(orderStub);

                m_OrdersReceived++;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Must run before the first FixedUpdate, since it creates the order list and the eyes
        /// animator reference that FixedUpdate uses.
        /// </summary>
        public void Initialize(GameObject startPosition, GameObject endPosition, GameObject moneyPlace, GameObject customerPlace, LevelCustomerDescriptor descriptor, int customBackLayerIndex)
        {
            // For example, a customBackLayerIndex of 2 gives -10 - 50 + 20 = -40. SetLayer then
            // uses -40 to -36 for the five renderers, which stays behind the front layer while the
            // customer walks.
            Layer_MoveLayer = Layer_FrontLayer - 50 + (10 * customBackLayerIndex);
            m_CustomerDescriptor = descriptor;
            m_MoneyPlace = moneyPlace.GetComponent<MoneyPlaceConstructionSite>();
            m_CustomerPlace = customerPlace;
            m_WaitPosition = new Vector2(customerPlace.transform.position.x, customerPlace.transform.position.y);
            m_StartPosition = new Vector2(startPosition.transform.position.x, startPosition.transform.position.y);
            m_EndPosition = new Vector2(endPosition.transform.position.x, endPosition.transform.position.y);
            // Every stored position is raised by BodyHeight so the feet sit on the marker. The end
            // check in FixedUpdate adds the same offset.
            m_CurrentPosition = new Vector3(m_StartPosition.x, m_StartPosition.y + BodyHeight);
            transform.position = m_CurrentPosition;
            this.m_CurrFace = 0;
            m_FaceTypes = Faces.Length;
            m_DelayAnim = 5;
            m_AddTime = UserCareer.Instance.GetOrderFulfillTime();

            // Move to the waiting position.
            MoveToPosition(m_WaitPosition);
            // The collider stays off until the customer reaches the waiting place, so orders
            // cannot be dropped on a customer who is still walking.
            EnableCollider(false);

            m_EyesAnimator = this.Eyes.GetComponent<Animator>();
            m_WaitingAngrySound = Random.Range(0.1f, 0.6f);

            m_MoneyForOrders = 0;
            m_OrdersCount = descriptor.OrdersCount;
            m_OrdersReceived = 0;
            m_OrdersDone = 0;

            // Instantiate the orders.
            m_Orders = new List<BaseOrder>(m_OrdersCount);
            // Each order object is made inactive. The list has one slot per order in the
            // descriptor, in descriptor order.
            for (int i = 0; i < m_OrdersCount; i++)
            {
                // Get the stub order from the descriptor.
                BaseOrderDescriptor stubOrder = descriptor.GetOrderByIndex(i);
                GameObject baseOrder = CustomerManager.Instance.CreateOrderPrototype(stubOrder);
                baseOrder.SetActive(false);

                // Add the order to the local list.
                BaseOrder order = baseOrder.GetComponent<BaseOrder>();
                m_Orders.Add(order);
            }

            // Compute the waiting time.
            {
                // If we have more than one order add time for each order.
                float waitingTime = UserCareer.Instance.GetWaitingTime();
                if (m_OrdersCount > 1)
                {
                    // For example, a base time of 30, an extra time of 10 and 3 orders give 30 + 2
                    // × 10 = 50. The start value is kept separately so ratios can be worked out
                    // against it.
                    waitingTime += (m_OrdersCount - 1) * UserCareer.Instance.GetAdditionalTime();
                }
                m_WaitingTime = waitingTime;
                m_StartTime = waitingTime;
            }
        }

        private void EnableCollider(bool value)
        {
            BoxCollider2D collider = gameObject.GetComponent<BoxCollider2D>();
            collider.enabled = value;
        }

        /// <summary>
        /// Only sets the target and the walking layer. FixedUpdate does the actual movement.
        /// </summary>
        public void MoveToPosition(Vector2 target)
        {
            // Set up the new destination.
            m_CurrentDestination = target;
            m_CurrentDestination.y += BodyHeight;
            m_IsMoving = true;
            SetLayer(Layer_MoveLayer);
        }

        public void MoveAway()
        {
            // The leaving flag makes repeated calls from FixedUpdate do nothing after the first.
            if (m_IsLeaving)
            {
                return;
            }
            m_IsLeaving = true;
            EnableCollider(false);

            // Destroy the order plate.
            if (m_OrderPlate != null)
            {
                Destroy(m_OrderPlate.gameObject);
            }
            m_OrderPlate = null;

            // Destroy the timer.
            if (m_OrderTimer != null)
            {
                Destroy(m_OrderTimer.gameObject);
            }

			m_OrderTimer = null;

            // Destroy remaining orders.
            for (int i = 0; i < m_Orders.Count; i++)
            {
                Destroy(m_Orders[i]);
            }
            m_Orders.Clear();

            // Place the money on the money place.
            if (m_MoneyPlace != null && m_MoneyPlace.ConstructedObject == null)
            {
                // First pay for the orders.
                if (m_MoneyForOrders > 0)
                {
                    float priceForOrders = m_MoneyForOrders;

                    // Compute the tips from the remaining waiting time.
                    float tipsMoney = 0;
                    // Tips start above a patience ratio of 25% and rise to full at 100%. For
                    // example, at ratio 0.625 with price 10, base tip 2 and tip factor 0.5, the
                    // result is (0.375 / 0.75) × 12 × 0.5 = 3, rounded up to 3.
                    float waitingRatio = m_WaitingTime / m_StartTime;
                    if (waitingRatio > 25.0f / 100)
                    {
                        float tipFactor = LevelManager.Instance.CurrentLevel.TipValue;
                        tipsMoney = Mathf.CeilToInt((waitingRatio - 25.0f / 100) * (1 / 0.75f) * ((priceForOrders + UserCareer.Instance.GetTipAmount()) * tipFactor));
                    }

                    // Add the money.
                    GameplayManager.Instance.AddTipMoney(tipsMoney);

                    m_MoneyPlace.SetMoney(priceForOrders, tipsMoney);
                }

                // Send info to gameplay manager.
                GameplayManager.Instance.CustomerCompleted();
                CustomerManager.Instance.CustomerLeftPlace(this);
            }

            MoveToPosition(m_EndPosition);
        }

        public void SetLayer(int layer)
        {
            // Gives the five renderers back-to-back orders starting at the given value, with the
            // body lowest and the face highest.
            BodySprite.sortingOrder = layer++;
            HeadSprite.sortingOrder = layer++;
            Eyes.GetComponent<SpriteRenderer>().sortingOrder = layer++;
            EyesClosed.GetComponent<SpriteRenderer>().sortingOrder = layer++;
            FaceSprite.sortingOrder = layer++;
        }

        void Start()
        {
        }

        public BaseOrder GetOrder(int index)
        {
            return m_Orders[index];
        }

        public int GetOrdersCount()
        {
            return m_OrdersCount;
        }

        public int GetRemainingOrdersCount()
        {
            // Served orders leave a null in the list instead of shrinking it, so this stays at the
            // full order count until MoveAway or Destroy clears the list.
            return m_Orders.Count;
        }

        public int GetReceivedOrdersCount()
        {
            return m_OrdersReceived;
        }

        /// <summary>
        /// Does nothing while the game is paused. The steps below run in a fixed order: moving,
        /// counting down patience, delivered orders, face, then eyes.
        /// </summary>
        void FixedUpdate()
        {
            if (GameplayManager.Instance.IsPause)
            {
                return;
            }

            if (m_IsMoving)
            {
                // Compute the direction.
                Vector2 newPosition = Vector2.MoveTowards(m_CurrentPosition, m_CurrentDestination, Time.fixedDeltaTime * MoveSpeed);
                // This is the horizontal distance before the step. It caps the upward bob, so the
                // bob shrinks near arrival, while downward swings are not capped.
                float distMagnitude = Mathf.Abs(m_CurrentPosition.x - m_CurrentDestination.x);

                m_CurrentPosition.x = newPosition.x;
                m_CurrentPosition.y = newPosition.y;

                // Calculate bump movement.
                float bumpMovement = Mathf.Sin((m_CurrentPosition.x - m_CurrentDestination.x) * Time.fixedDeltaTime * 140) * .07f;
                bumpMovement = Mathf.Min(bumpMovement, distMagnitude);

                // Move by the calculated horizontal add.
                Vector3 horizontalAdd = new Vector3(0, bumpMovement, 0);

                transform.position = m_CurrentPosition + horizontalAdd;
                // Only X decides arrival. The waiting place is matched by X alone, while the end
                // point must also match Y including BodyHeight before the object is destroyed.
                if (Mathf.Approximately(m_CurrentPosition.x, m_CurrentDestination.x))
                {
                    // Reached destination.
                    // Test if we reached the wait position.
                    if(Mathf.Approximately(m_CurrentPosition.x, m_WaitPosition.x))
                    {
                        CustomerReachedWaitPosition();
                    }
                    else if(Mathf.Approximately(m_CurrentPosition.x, m_EndPosition.x) && Mathf.Approximately(m_CurrentPosition.y, m_EndPosition.y + BodyHeight))
                    {
                        Destroy(gameObject);
                    }

                    m_IsMoving = false;
                }
            }

            // Patience drops only while the customer stands still, and it does not drop during the
            // tutorial.
            if (!m_IsMoving && m_WaitingTime > 0 && !TutorialSystem.Instance.IsTutorialActive)
            {
                // Update the time.
                m_WaitingTime -= Time.fixedDeltaTime;

                // Compute the ratio.
                float timeRatio = m_WaitingTime / m_StartTime;

                // Set the new timer value.
                if (m_OrderTimer != null)
                {
                    m_OrderTimer.SetValue(timeRatio);
                }

                // Customer if angry.
                if (m_WaitingTime <= 0 || (m_WaitingAngrySound > 0 && timeRatio < 0.5f))
                {
                    m_WaitingAngrySound = 0;
                    if (CustomerType == 1)
                    {
                        CustomerManager.Instance.PlayFemaleVoiceAngry();
                    }
                    else if (CustomerType == 2)
                    {
                        CustomerManager.Instance.PlayMaleVoiceAngry();
                    }
                }

                // Move the customer away.
                if (m_WaitingTime <= 0)
                {
                    MoveAway();
                }
                // The customer also leaves once the level's time progress reaches its end.
                if(GameplayManager.Instance.GetTimeProgress() >= 1)
                {
                    MoveAway();
                }
            }

            // Do the orders.
            if (m_OrdersDone < GetReceivedOrdersCount())
            {
                m_OrdersDone++;
                if (m_OrdersDone >= m_OrdersCount)
                {
                    float timeRatio = m_WaitingTime / m_StartTime;
                    if (timeRatio > 25.0f/100)
                    {
                        if (CustomerType == 1)
                        {
                            CustomerManager.Instance.PlayFemaleVoiceHappy();
                        }
                        else if (CustomerType == 2)
                        {
                            CustomerManager.Instance.PlayMaleVoiceHappy();
                        }
                    }
                    MoveAway();
                }

                // Each delivered order adds patience, but never more than the starting value.
                m_WaitingTime += m_AddTime;
                if (m_WaitingTime > m_StartTime)
                {
                    m_WaitingTime = m_StartTime;
                }
            }

            // Update face
            {
                // Compute the waiting time.
                int faceCounter = m_FaceTypes - (int)Mathf.Round(m_WaitingTime / m_StartTime * m_FaceTypes);
                if (m_CurrFace != faceCounter && faceCounter < m_FaceTypes && faceCounter >= 0)
                {
                    m_CurrFace = faceCounter;
                    FaceSprite.sprite = Faces[m_CurrFace];
                }
            }
            // Perform random eyes animations.
            if (m_EyesAnimator.GetCurrentAnimatorStateInfo(0).IsName(AnimationsName[0]))
            {
                m_DelayAnim -= Time.fixedDeltaTime;
                if (m_DelayAnim <= 0)
                {
                    m_DelayAnim = Random.Range(3f, 10f);
                    int animIdx = Random.Range(1, AnimationsName.Length);
                    m_EyesAnimator.Play(AnimationsName[animIdx]);
                }
            }
            // Blinking runs on its own random timer, separate from the eye animations. Its delay
            // starts at zero, so the first blink happens on the first step.
            m_BlinkDelay -= Time.fixedDeltaTime;
            if (m_BlinkDelay <= 0)
            {
                m_BlinkDelay = Random.Range(3f, 8f);
                EyesClosed.GetComponent<Animator>().Play(0);
            }
        }

        /// <summary>
        /// Turns on drop handling and the front sorting layer. It creates the order plate as a
        /// child of the customer and the timer on the gameplay canvas, and hides the timer during
        /// the tutorial.
        /// </summary>
        private void CustomerReachedWaitPosition()
        {
            EnableCollider(true);
            SetLayer(Layer_FrontLayer);
            // Create the new order plate and attached it to the customer.
            {
                m_OrderPlate = CustomerOrderPlate.Create(this);
                m_OrderPlate.transform.parent = transform;
                m_OrderPlate.transform.localPosition = new Vector3(0, 2.08f, 0);
            }

            // Create the order timer and attach it to the gameplay canvas.
            {
                m_OrderTimer = CustomerOrderTimer.Create();
                m_OrderTimer.transform.parent = CustomerManager.Instance.GameplayCanvas.transform;
                m_OrderTimer.transform.localPosition = transform.position + new Vector3(1, 1 - BodyHeight, 0);
                if (TutorialSystem.Instance.IsTutorialActive)
                {
                    m_OrderTimer.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Tears the customer down without moving it, paying or reporting completion.
        /// </summary>
        public void Destroy()
        {
            // Destroy remaining orders.
            for (int i = 0; i < m_Orders.Count; i++)
            {
                Destroy(m_Orders[i]);
            }
            m_Orders.Clear();

            // Destroy the order plate.
            if (m_OrderPlate != null)
            {
                Destroy(m_OrderPlate);
            }
            m_OrderPlate = null;

            // Destroy the timer.
            if (m_OrderTimer != null)
            {
                Destroy(m_OrderTimer);
            }
            m_OrderTimer = null;
            Destroy(gameObject);
        }
    }
}
