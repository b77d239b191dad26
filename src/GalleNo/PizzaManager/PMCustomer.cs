/*
 * Drives one customer sprite through a visit. It walks from a start point to a wait point, shows
 * its orders and a patience timer, and counts down while orders are served. It then walks to an
 * end point and destroys itself. The spawner must call the setters for the positions, waiting
 * time, place, manager and money place before Unity runs Start, because Start reads them to place
 * the body and begin the first walk. On each tick FixedUpdate polls the shared PMPlaceStore for
 * completed orders and extends patience for each one. Before the walk out, GoAway settles money
 * and tips into a separate money place.
 */
using GalleNo.PizzaManager;
using UnityEngine;
using System;

namespace GalleNo.PizzaManager
{
    public class PMCustomer : MonoBehaviour
    {
        /// <summary>
        /// Base sorting orders: order icons draw above waiting customers, and waiting customers
        /// draw above walking ones. Each customer uses five consecutive orders from its base (see
        /// SetLayer).
        /// </summary>
        public static int ordersLayer = -20, waitLayer = -30, moveLayer = -60;

        public PMPlaceStore placeStore;
        /// <summary>
        /// waitingTime is the remaining patience in seconds. addTime is added back for each
        /// completed order.
        /// </summary>
        private float waitingTime, addTime;
        public float moveSpeed, bodyHeight;
        public SpriteRenderer bodySprite, headSprite, faceSprite;
        public GameObject eyes, eyesClsed;
        public Sprite[] faces;
        public string[] animationsName;
        public int customerType;

        private Animator eyesAnimator;
        private Vector2 startPosition, waitPosition, endPosition, moveVector, tempDest;
        private Vector3 tempPosition;
        private bool isMoving;
        private int placeID;
        private PMPlaceStore moneyPlace;
        private int orders, doneOrders;
        private GameObject orderBackground;
        private PMOrderList orderList;
        private GameObject customerTimer;
        private PMCustomerTimer customerTimerInfo;
        private int currFace, faceTypes;
        private float blinkDelay;
        private float delayAnim;
        private float startTime;
        private PMCustomerManager manager;

        /// <summary>
        /// Stays positive until the angry sound has played once; only its sign matters, so the
        /// random value serves as a flag.
        /// </summary>
        private float waitingAngrySound;

        void Start()
        {
            // The order count is fixed here, and later completions are compared against it to know
            // when the visit is done.
            orders = placeStore.orders.Length;
            tempPosition = new Vector3();
            // Sprite positions carry a bodyHeight y offset, so the stored points refer to the
            // feet. GoTo and the arrival checks apply the same offset.
            tempPosition.x = startPosition.x;
            tempPosition.y = startPosition.y + bodyHeight;
            tempPosition.z = 0;

            transform.position = tempPosition;

            currFace = 0;
            faceTypes = faces.Length;
            delayAnim = 5f;

            addTime = PMUserCareer.GetFulfillOrderTime();

            GoTo(waitPosition);

            gameObject.GetComponent<BoxCollider2D>().enabled = false;

            eyesAnimator = eyes.GetComponent<Animator>();

            waitingAngrySound = UnityEngine.Random.Range(0.1f, 0.6f);
        }

        void FixedUpdate()
        {
            if (PMGameplayManager.pause)
                return;

            if (isMoving)
            {
                // PMApplicationData.Lerp steps by a fixed amount and snaps to the target once it
                // is within one step, so the exact equality check below does fire. moveVector is
                // the normalized distance, so x and y reach the target together. For example, a
                // 3-by-4 walk gives (0.6, 0.8), and both axes need 5 units of speed times time.
                tempPosition.x = PMApplicationData.Lerp(tempPosition.x, tempDest.x, moveVector.x * Time.fixedDeltaTime * moveSpeed);
                tempPosition.y = PMApplicationData.Lerp(tempPosition.y, tempDest.y, moveVector.y * Time.fixedDeltaTime * moveSpeed);

                // Adds a walking bob of up to 0.07 units, driven by the remaining x distance.
                // tempPosition itself stays on the straight path.
                transform.position = tempPosition + new Vector3(0f, Mathf.Sin((tempPosition.x - tempDest.x) * Time.fixedDeltaTime * (7f * 20f)) * 0.07f, 0f);

                if (tempPosition.x == tempDest.x && tempPosition.y == tempDest.y)
                {
                    // On arrival at the wait point the customer becomes clickable. It gets an
                    // order list and a timer object from PMCustomerManager, placed relative to its
                    // body.
                    if (Mathf.Approximately(tempPosition.x, waitPosition.x) && Mathf.Approximately(tempPosition.y, waitPosition.y + bodyHeight))
                    {
                        placeStore.SetWaiting(true);
                        SetLayer(waitLayer);

                        gameObject.GetComponent<BoxCollider2D>().enabled = true;

                        orderBackground = PMCustomerManager.GetOrderBackground();
                        orderBackground.transform.localPosition = gameObject.transform.position + new Vector3(-1.6f, 1.2f - bodyHeight, 0f);
                        orderList = orderBackground.GetComponent<PMOrderList>();
                        orderList.SetLayer(ordersLayer);
                        orderList.SetOrders(placeStore.orders);
                        orderList.Create();

                        customerTimer = PMCustomerManager.GetCustomerTimer();
                        customerTimer.transform.position = Vector3.zero;
                        customerTimer.transform.localPosition = gameObject.transform.position + new Vector3(0f, 2.5f - bodyHeight, 0f);
                        customerTimerInfo = customerTimer.GetComponent<PMCustomerTimer>();
                        customerTimerInfo.SetMaxTime(startTime);
                    }
                    else if (Mathf.Approximately(tempPosition.x, endPosition.x) && Mathf.Approximately(tempPosition.y, endPosition.y + bodyHeight))
                    {
                        Destroy(gameObject);
                        return;
                    }

                    isMoving = false;
                }
            }

            // Patience only drains while the customer stands still, and the tutorial freezes it.
            if (!isMoving && waitingTime > 0f)
            {
                if (!PMTutorial.isTutorial)
                    waitingTime -= Time.fixedDeltaTime;

                if (customerTimerInfo != null)
                    customerTimerInfo.SetValue(waitingTime / startTime);

                // The angry sound plays at most once, when patience drops below half or runs out,
                // and only for customer types 1 and 2.
                if (waitingTime <= 0 || (waitingAngrySound > 0 && waitingTime / startTime < 0.5f))
                {
                    waitingAngrySound = 0f;

                    if (customerType == 1)
                        manager.PlayFemaleAngry();
                    else if (customerType == 2)
                        manager.PlayMaleAngry();
                }

                if (waitingTime <= 0f)
                {
                    if (PMTutorial.available[PMTutorial.tutorialCustomerTime])
                        PMTutorial.GetInstance().StartTutorial_CustomerTime();

                    GoAway();
                }

                // When the level's time is over, a waiting customer leaves whatever patience
                // remains.
                if (PMGameplayManager.GetTimeProgress() >= 1.0f)
                {
                    GoAway();
                }
            }

            // One completion is handled per tick, so if the store reports several at once, later
            // ticks catch up. Order entries are removed for slots the store has cleared to null.
            if (doneOrders < placeStore.GetDoneOrders())
            {
                doneOrders++;

                for (int i = 0; i < orders; i++)
                {
                    if (placeStore.orders[i] == null && orderList.GetOrder(i) != null)
                    {
                        orderList.Destroy(i);
                    }
                }

                if (doneOrders >= orders)
                {
                    // The happy sound plays only if more than a quarter of patience remains.
                    if (waitingTime / startTime > 0.25f)
                    {
                        if (customerType == 1)
                            manager.PlayFemaleHappy();
                        else if (customerType == 2)
                            manager.PlayMaleHappy();
                    }

                    GoAway();
                }

                // Each completion restores addTime seconds, capped at the full startTime.
                waitingTime += addTime;

                if (waitingTime > startTime)
                    waitingTime = startTime;
            }

            // Maps remaining patience to a face index, with fuller patience giving lower indices.
            // With 4 faces, ratio 1 gives 0, 0.5 gives 2 and 0.2 gives 4 - round(0.8) = 3. Ratio
            // 0.1 gives 4, which is out of range, so the face stays as it was.
            int face = faceTypes - (int)Mathf.Round(waitingTime / startTime * faceTypes);
            if (currFace != face && face < faceTypes && face >= 0)
            {
                currFace = face;
                faceSprite.sprite = faces[currFace];
            }

            // A random other eye animation starts after 3 to 10 seconds, but only from the idle
            // eye state animationsName[0]. The integer Random.Range excludes its upper bound and
            // starts at 1, so index 0 is never picked.
            if (eyesAnimator.GetCurrentAnimatorStateInfo(0).IsName(animationsName[0]))
            {
                delayAnim -= Time.fixedDeltaTime;

                if (delayAnim <= 0f)
                {
                    delayAnim = UnityEngine.Random.Range(3f, 10f);
                    int animation = UnityEngine.Random.Range(1, animationsName.Length);
                    eyesAnimator.Play(animationsName[animation]);
                }
            }

            // Blinks on a separate timer, every 3 to 8 seconds.
            blinkDelay -= Time.fixedDeltaTime;

            if (blinkDelay <= 0f)
            {
                blinkDelay = UnityEngine.Random.Range(3f, 8f);
                eyesClsed.GetComponent<Animator>().Play(0);
            }
        }

        /// <summary>
        /// Targets are stored with the bodyHeight offset. moveVector uses absolute distances
        /// because Lerp chooses the direction itself. Each place gets its own band of six sorting
        /// orders above moveLayer, so walking customers from different places don't interleave.
        /// </summary>
        public void GoTo(Vector2 dest)
        {
            tempDest = dest;
            tempDest.y = dest.y + bodyHeight;
            moveVector.x = Mathf.Abs(tempDest.x - transform.position.x);
            moveVector.y = Mathf.Abs(tempDest.y - transform.position.y);
            moveVector.Normalize();

            isMoving = true;
            placeStore.SetWaiting(false);
            SetLayer(moveLayer + placeID * 6);
        }

        /// <summary>
        /// Removes the order and timer UI and starts the walk out. Payment happens only when a
        /// money place is set and currently holds no container. If no money was earned, that money
        /// slot is marked empty instead. In both cases the customer counts as complete.
        /// </summary>
        public void GoAway()
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = false;

            orderList.DestroyAll();
            Destroy(orderBackground);
            orderBackground = null;
            if (customerTimer != null)
                Destroy(customerTimer);
            customerTimer = null;
            customerTimerInfo = null;

            if (moneyPlace != null && moneyPlace.GetContainer() == null)
            {
                if (placeStore.GetMoney() > 0)
                {
                    float money = placeStore.GetMoney();
                    float tip = 0;
                    float timeProgres = waitingTime / startTime;
                    float tipStartLevel = PMCustomerTimer.tipLevel;

                    // The tip grows linearly from zero at tipLevel to the full percentage at full
                    // patience. Suppose tipLevel were 0.5, with 75% patience left, money 10, tip
                    // amount 0 and tipValue 0.2: (0.25 * 2) * (10 * 0.2) = 1, rounded up to 1.
                    if (timeProgres > tipStartLevel)
                    {
                        float tipPercent = PMUserCareer.levelInfo[PMUserCareer.GetCurrentLevelID()].tipValue;

                        tip = (int)Mathf.Ceil((timeProgres - tipStartLevel) * (1f / (1f - tipStartLevel)) * ((money + PMUserCareer.GetTipAmount()) * tipPercent));
                    }

                    PMGameplayManager.AddTipMoney(tip);
                    moneyPlace.SetMoney(money + tip);
                    moneyPlace.SetContainer(PMCustomerManager.GetObjectForMoney((int)money, (int)tip));
                }
                else
                {
                    PMCustomerManager.emptyPlace[moneyPlace.GetMoneyID()] = true;
                }

                PMGameplayManager.AddCompleteCustomer();
            }

            GoTo(endPosition);
        }

        /// <summary>
        /// Body, head, eyes, closed eyes and face take five consecutive orders from the base, so
        /// they stack in that order.
        /// </summary>
        void SetLayer(int layer)
        {
            bodySprite.sortingOrder = layer;
            headSprite.sortingOrder = layer + 1;
            eyes.GetComponent<SpriteRenderer>().sortingOrder = layer + 2;
            eyesClsed.GetComponent<SpriteRenderer>().sortingOrder = layer + 3;
            faceSprite.sortingOrder = layer + 4;
        }

        public void SetManager(PMCustomerManager manager)
        {
            this.manager = manager;
        }

        public void SetPlaceID(int id)
        {
            this.placeID = id;
        }

        public void HighlightOrder(int id)
        {
            orderList.HighlightOrder(id);
        }

        /// <summary>
        /// Sets both remaining and full patience. Ratios divide by startTime, so this must be
        /// called with a positive time before the customer starts waiting.
        /// </summary>
        public void SetWaitingTime(float time)
        {
            this.waitingTime = time;
            startTime = time;
        }

        public void SetStartPosition(Vector2 pos)
        {
            this.startPosition = pos;
        }

        public void SetEndPosition(Vector2 pos)
        {
            this.endPosition = pos;
        }

        public void SetWaitPosition(Vector2 pos)
        {
            this.waitPosition = pos;
        }

        public void SetMoneyPlace(PMPlaceStore moneyPlace)
        {
            this.moneyPlace = moneyPlace;
        }

        /// <summary>
        /// Removes the customer at once with its UI, without payment or walking away. Each part is
        /// null-checked because it may not have been created yet.
        /// </summary>
        public void Destroy()
        {
            if (orderList != null)
                orderList.DestroyAll();

            if (orderBackground != null)
                Destroy(orderBackground);

            orderBackground = null;

            if (customerTimer != null)
                Destroy(customerTimer);

            customerTimer = null;
            customerTimerInfo = null;

            Destroy(gameObject);
        }
    }
}
