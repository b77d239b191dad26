/*
 * Runs one customer from arrival to exit. It walks from the start position to its wait spot, shows
 * its order list and timer, and counts down patience there. It drops orders as its place store
 * reports them done, then walks to the end position and destroys itself on arrival. Positions,
 * waiting time, place id, manager and money place come through setters that must run before Start,
 * because Start, GoTo and FixedUpdate read them. All per-frame behaviour runs in FixedUpdate and
 * is paused while BMGameplayManager.pause is set.
 */
using UnityEngine;

namespace GalleNo.SushiManager
{
    public class BMCustomer : MonoBehaviour {
        /// <summary>
        /// Sorting bases: each SetLayer call uses base to base+4, and moving customers add 6 per
        /// place id so places never overlap; for example, place 2 uses -48 to -44.
        /// </summary>
        public static int ordersLayer = 230;
        public static int waitLayer = -30;
        public static int moveLayer = -60;

        public BMPlaceStore placeStore;
        public float waitingTime;
        /// <summary>
        /// Seconds of patience returned per completed order, read once in Start.
        /// </summary>
        private float addTime;

        public float moveSpeed;
        public float bodyHeight;
        public SpriteRenderer bodySprite;
        public SpriteRenderer headSprite;
        public SpriteRenderer faceSprite;
        public GameObject eyes;
        public GameObject eyesClsed;
        public Sprite[] faces;
        public string[] animationsName;
        public int customerType;
        private Animator eyesAnimator;

        /// <summary>
        /// These positions exclude bodyHeight; tempDest and tempPosition include it on y.
        /// </summary>
        private Vector2 startPosition, waitPosition, endPosition;
        private Vector2 moveVector, tempDest;
        private Vector3 tempPosition;
        public bool isMoving;
        private int placeID;
        private BMPlaceStore moneyPlace;

        /// <summary>
        /// orders is fixed at Start from the store's order array; doneOrders catches up with the
        /// store's count by one per step.
        /// </summary>
        private int orders;
        private int doneOrders;
        private GameObject orderBackground;
        private BMOrderList orderList;

        private GameObject customerTimer;
        private BMCustomerTimer customerTimerInfo;

        private int currFace;
        private int faceTypes;
        private float blinkDelay;
        private float delayAnim;
        /// <summary>
        /// Full waiting time; the ratio waitingTime / startTime drives the face, the timer bar, the
        /// sounds and the tip.
        /// </summary>
        private float startTime;

        private BMCustomerManager manager;
        /// <summary>
        /// Random positive value used only as a flag; zeroing it after the first angry sound stops
        /// the half-patience sound from repeating.
        /// </summary>
        private float waitingAngrySound;

        // Use this for initialization
        private void Start()
        {
            orders = placeStore.orders.Length;

            // tempPosition holds the position without the walking bob added below.
            tempPosition = new Vector3();
            tempPosition.x = startPosition.x;
            tempPosition.y = startPosition.y + bodyHeight;
            tempPosition.z = 0.0f;
            transform.position = tempPosition;

            currFace = 0;
            faceTypes = faces.Length;
            delayAnim = 5.0f;

            addTime = BMUserCareer.GetFulfillOrderTime();

            GoTo(waitPosition);
            // The collider is enabled only once the customer reaches the wait spot.
            gameObject.GetComponent<BoxCollider2D>().enabled = false;

            eyesAnimator = eyes.GetComponent<Animator>();

            waitingAngrySound = Random.Range(0.1f, 0.6f);
        }

        private void FixedUpdate()
        {
            if (BMGameplayManager.pause)
            {
                return;
            }

            if (isMoving)
            {
                // Each axis advances by its share of moveSpeed, and Lerp lands exactly on the
                // target, so the equality test below can detect arrival.
                tempPosition.x = BMApplicationData.Lerp(tempPosition.x, tempDest.x, moveVector.x * Time.fixedDeltaTime * moveSpeed);
                tempPosition.y = BMApplicationData.Lerp(tempPosition.y, tempDest.y, moveVector.y * Time.fixedDeltaTime * moveSpeed);
                // The bob is added only to the shown position; it depends on the remaining x
                // distance, so it shrinks to zero on arrival.
                transform.position = tempPosition + new Vector3(0.0f, Mathf.Sin((tempPosition.x - tempDest.x) * Time.fixedDeltaTime * 140.0f) * 0.07f, 0.0f);
                if (tempPosition.x == tempDest.x && tempPosition.y == tempDest.y) {

                    // Arrival at the wait spot sets up the order list and timer; offsets subtract
                    // bodyHeight so they sit relative to the spot, not the raised body.
                    if (Mathf.Approximately(tempPosition.x, waitPosition.x) && Mathf.Approximately(tempPosition.y, waitPosition.y + bodyHeight)) {

                        placeStore.SetWaiting(true);
                        SetLayer(BMCustomer.waitLayer);
                        gameObject.GetComponent<BoxCollider2D>().enabled = true;

                        orderBackground = BMCustomerManager.GetOrderBackground();
                        orderBackground.transform.localPosition = gameObject.transform.position + new Vector3(-1.6f, 1.2f - bodyHeight + 0.2f, 0.0f);
                        orderList = orderBackground.GetComponent<BMOrderList>();
                        orderList.SetLayer(BMCustomer.ordersLayer);
                        orderList.SetOrders(placeStore.orders);
                        orderList.Create();

                        customerTimer = BMCustomerManager.GetCustomerTimer();
                        customerTimer.transform.position = Vector3.zero;
                        customerTimer.transform.localPosition = gameObject.transform.position + new Vector3(-0.0f, 2.5f - bodyHeight, 0.0f);
                        customerTimerInfo = customerTimer.GetComponent<BMCustomerTimer>();
                        customerTimerInfo.SetMaxTime(startTime);

                    }
                    else if (Mathf.Approximately(tempPosition.x, endPosition.x) && Mathf.Approximately(tempPosition.y, endPosition.y + bodyHeight)) {
                        // Destroy takes effect after this update, so the rest of FixedUpdate still
                        // runs this step.
                        Destroy(gameObject);
                    }

                    isMoving = false;

                }
            }

            // During a tutorial, patience is frozen, but the timer display is still refreshed.
            if (!isMoving && waitingTime > 0.0f)
            {
                // Tutorial on
                if (!BMTutorial.isTutorial)
                {
                    waitingTime -= Time.fixedDeltaTime;
                }
                if (customerTimerInfo != null) {
                    customerTimerInfo.SetValue(waitingTime / startTime);
                }

                // The angry sound plays when patience runs out, or once when it first drops below
                // half.
                if (waitingTime <= 0.0f || (waitingAngrySound > 0.0f && waitingTime / startTime < 0.5f))
                {
                    waitingAngrySound = 0.0f;

                    if (this.customerType == 1)
                    {
                        this.manager.PlayFemaleAngry();
                    }
                    else if (this.customerType == 2)
                    {
                        this.manager.PlayMaleAngry();
                    }
                }

                if (waitingTime / startTime <= 0.15f && BMTutorial.available[BMTutorial.tutorialCustomerTime])
                {
                    BMTutorial.GetInstance().StartTutorial_CustomerTime();
                }

                if (waitingTime <= 0.0f) {
                    GoAway();
                }
                if (BMGameplayManager.GetTimeProgress() >= 1.0f) {
                    GoAway();
                }
            }

            // Only one completed order is handled per step, even if the store jumped by several;
            // the loop removes list entries whose store slot has been cleared.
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
                    // The happy sound needs more than a quarter of the patience left.
                    if (waitingTime / startTime > 0.25f) {
                        if (this.customerType == 1)
                        {
                            this.manager.PlayFemaleHappy();
                        }
                        else 
                        if (this.customerType == 2)
                        {
                            this.manager.PlayMaleHappy();
                        }
                    }
                    GoAway();
                }
                AddTime(addTime);
            }

            // With 4 faces and a ratio of 0.6, Mathf.Round(2.4) gives 2, so the face is 4 - 2 = 2.
            // A ratio of 0 gives 4, which fails the range check and keeps the last face.
            int face = faceTypes - (int)Mathf.Round((waitingTime / startTime) * faceTypes);
            if (currFace != face && face < faceTypes && face >= 0) {
                currFace = face;
                faceSprite.sprite = faces[currFace];
            }

            if (eyesAnimator.GetCurrentAnimatorStateInfo(0).IsName(animationsName[0])) {
                delayAnim -= Time.fixedDeltaTime;
                if (delayAnim <= 0.0f) {
                    delayAnim = Random.Range(3.0f, 10.0f);
                    // The integer Random.Range excludes its upper bound, so this picks indices 1
                    // to Length-1 and never the idle clip at index 0.
                    int animNumber = Random.Range(1, animationsName.Length);
                    eyesAnimator.Play(animationsName[animNumber]);
                }
            }

            // blinkDelay starts at 0, so the first blink happens on the first step.
            blinkDelay -= Time.fixedDeltaTime;
            if (blinkDelay <= 0.0f)
            {
                blinkDelay = Random.Range(3.0f, 8.0f);
                eyesClsed.GetComponent<Animator>().Play(0);
            }
        }

        /// <summary>
        /// Patience is capped at the full waiting time.
        /// </summary>
        public void AddTime(float addTime) {
            waitingTime += addTime;
            if (waitingTime > startTime) {
                waitingTime = startTime;
            }
        }

        public void GoTo(Vector2 dest) {
            tempDest = dest;
            tempDest.y = dest.y + bodyHeight;
            // Direction comes from Lerp; moveVector only splits the speed so both axes arrive
            // together. For example, distances of 3 and 4 give 0.6 and 0.8.
            moveVector.x = Mathf.Abs(tempDest.x - transform.position.x);
            moveVector.y = Mathf.Abs(tempDest.y - transform.position.y);
            moveVector.Normalize();
            isMoving = true;
            placeStore.SetWaiting(false);
            SetLayer(BMCustomer.moveLayer + placeID * 6);
        }

        /// <summary>
        /// Needs orderList, which is set only on reaching the wait spot. Money is paid only if the
        /// money place holds no container yet.
        /// </summary>
        public void GoAway() {
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            orderList.DestroyAll();
            Destroy(orderBackground);
            orderBackground = null;
            if (customerTimer != null) {
                Destroy(customerTimer);
            }
            customerTimer = null;
            customerTimerInfo = null;
            if (moneyPlace != null && moneyPlace.GetContainer() == null) {
                if (placeStore.GetMoney() > 0) {
                    float moneyAmount = placeStore.GetMoney();
                    float moneyTipAmount = 0;

                    float currTime = waitingTime / startTime;
                    float tipLevel = BMCustomerTimer.tipLevel;
                    if (currTime > tipLevel) {
                        float tipPercent = BMUserCareer.levelInfo[BMUserCareer.GetCurrentLevelID()].tipValue;
                        // Tip ramps from 0 at tipLevel to the full share at ratio 1. For example,
                        // with tipLevel 0.5, ratio 0.75, money 10, tip amount 2 and tipPercent
                        // 0.2: 0.25 × 2 × 2.4 = 1.2, which Mathf.Ceil rounds up to 2.
                        moneyTipAmount = (int)Mathf.Ceil((currTime - tipLevel) * (1.0f / (1.0f - tipLevel)) * ((moneyAmount + BMUserCareer.GetTipAmount()) * tipPercent));
                    }
                    BMGameplayManager.AddTipMoney(moneyTipAmount);

                    moneyPlace.SetMoney(moneyAmount + moneyTipAmount);
                    moneyPlace.SetContainer(BMCustomerManager.GetObjectForMoney((int)moneyAmount, (int)moneyTipAmount));
                }
                else
                {
                    // With no money, the slot is marked free instead.
                    BMCustomerManager.emptyPlace[moneyPlace.GetMoneyID()] = true;
                }

                BMGameplayManager.AddCompleteCustomer();
            }
            GoTo(endPosition);
        }

        private void SetLayer(int layer) {
            bodySprite.sortingOrder = layer;
            headSprite.sortingOrder = layer + 1;
            eyes.GetComponent<SpriteRenderer>().sortingOrder = layer + 2;
            eyesClsed.GetComponent<SpriteRenderer>().sortingOrder = layer + 3;
            faceSprite.sortingOrder = layer + 4;
        }

        public void SetManager(BMCustomerManager manager) {
            this.manager = manager;
        }

        public void SetPlaceID(int id) {
            placeID = id;
        }

        public void HighlightOrder(int id) {
            orderList.HighlightOrder(id);
        }

        public void SetWaitingTime(float time) {
            waitingTime = time;
            startTime = time;
        }

        public void SetStartPosition(Vector2 pos) {
            startPosition = pos;
        }

        public void SetEndPosition(Vector2 pos) {
            endPosition = pos;
        }

        public void SetWaitPosition(Vector2 pos) {
            waitPosition = pos;
        }

        public void SetMoneyPlace(BMPlaceStore moneyPlace) {
            this.moneyPlace = moneyPlace;
        }

        /// <summary>
        /// Tears the customer down without walking out or paying. The null checks let it run at any
        /// stage, and the inner calls use Unity's static Destroy.
        /// </summary>
        public void Destroy() {
            if (orderList != null) {
                orderList.DestroyAll();
            }
            if (orderBackground != null) {
                Destroy(orderBackground);
            }
            orderBackground = null;
            if (customerTimer != null) {
                Destroy(customerTimer);
            }
            customerTimer = null;
            customerTimerInfo = null;
            Destroy(gameObject);
        }
    }
}
