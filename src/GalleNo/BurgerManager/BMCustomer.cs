/*
 * Drives one customer: it walks from startPosition to its waiting spot, shows an order bubble and
 * patience timer there, loses patience over time, gains some back per finished order, then walks
 * to endPosition and destroys itself. The setters for positions, waiting time, manager, place id
 * and money place must run before Start, which places the body and starts the first move. Progress
 * is read from the shared BMPlaceStore, whose done-order count and emptied order slots drive the
 * bubble. Leaving pays the stored money plus a tip into moneyPlace.
 */
using UnityEngine;

namespace GalleNo.BurgerManager
{
	public class BMCustomer : MonoBehaviour
	{
		public static int ordersLayer = 230;

		public static int waitLayer = -30;

		public static int moveLayer = -60;

		public BMPlaceStore placeStore;

		private float waitingTime;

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

		private Vector2 startPosition;

		private Vector2 waitPosition;

		private Vector2 endPosition;

		private Vector2 moveVector;

		private Vector2 tempDest;

		private Vector3 tempPosition;

		private bool isMoving;

		private int placeID;

		private BMPlaceStore moneyPlace;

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

		private float startTime;

		private BMCustomerManager manager;

		private float waitingAngrySound;

		private void Start()
		{
			orders = placeStore.orders.Length;
			tempPosition = default(Vector3);
			tempPosition.x = startPosition.x;
			// Positions mark the feet, so the transform sits bodyHeight above them; GoTo and the
			// arrival checks add the same offset.
			tempPosition.y = startPosition.y + bodyHeight;
			tempPosition.z = 0f;
			base.transform.position = tempPosition;
			currFace = 0;
			faceTypes = faces.Length;
			delayAnim = 5f;
			addTime = BMUserCareer.GetFulfillOrderTime();
			// GoTo measures its move vector from transform.position, so the start position has to
			// be applied first.
			GoTo(waitPosition);
			// The collider stays off until the customer reaches the waiting spot.
			base.gameObject.GetComponent<BoxCollider2D>().enabled = false;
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
				tempPosition.x = BMApplicationData.Lerp(tempPosition.x, tempDest.x, moveVector.x * Time.fixedDeltaTime * moveSpeed);
				tempPosition.y = BMApplicationData.Lerp(tempPosition.y, tempDest.y, moveVector.y * Time.fixedDeltaTime * moveSpeed);
				// The bob is a sine of the remaining x distance, so it shrinks to zero on arrival,
				// and the stored position itself never includes it.
				base.transform.position = tempPosition + new Vector3(0f, Mathf.Sin((tempPosition.x - tempDest.x) * Time.fixedDeltaTime * 140f) * 0.07f, 0f);
				// Exact comparison works because Lerp returns the target value itself on the last
				// step.
				if (tempPosition.x == tempDest.x && tempPosition.y == tempDest.y)
				{
					if (Mathf.Approximately(tempPosition.x, waitPosition.x) && Mathf.Approximately(tempPosition.y, waitPosition.y + bodyHeight))
					{
						placeStore.SetWaiting(value: true);
						SetLayer(waitLayer);
						base.gameObject.GetComponent<BoxCollider2D>().enabled = true;
						orderBackground = BMCustomerManager.GetOrderBackground();
						orderBackground.transform.localPosition = base.gameObject.transform.position + new Vector3(-1.6f, 1.2f - bodyHeight + 0.2f, 0f);
						orderList = orderBackground.GetComponent<BMOrderList>();
						orderList.SetLayer(ordersLayer);
						orderList.SetOrders(placeStore.orders);
						orderList.Create();
						customerTimer = BMCustomerManager.GetCustomerTimer();
						customerTimer.transform.position = Vector3.zero;
						customerTimer.transform.localPosition = base.gameObject.transform.position + new Vector3(-0f, 2.5f - bodyHeight, 0f);
						customerTimerInfo = customerTimer.GetComponent<BMCustomerTimer>();
						customerTimerInfo.SetMaxTime(startTime);
					}
					else if (Mathf.Approximately(tempPosition.x, endPosition.x) && Mathf.Approximately(tempPosition.y, endPosition.y + bodyHeight))
					{
						Object.Destroy(base.gameObject);
					}
					isMoving = false;
				}
			}
			// Patience runs down only while the customer stands still, and is frozen during the
			// tutorial.
			if (!isMoving && waitingTime > 0f)
			{
				if (!BMTutorial.isTutorial)
				{
					waitingTime -= Time.fixedDeltaTime;
				}
				if (customerTimerInfo != null)
				{
					customerTimerInfo.SetValue(waitingTime / startTime);
				}
				// Any positive waitingAngrySound marks the half-patience complaint as unplayed;
				// zeroing it plays that sound once, while running out of time plays it again.
				if (waitingTime <= 0f || (waitingAngrySound > 0f && waitingTime / startTime < 0.5f))
				{
					waitingAngrySound = 0f;
					if (customerType == 1)
					{
						manager.PlayFemaleAngry();
					}
					else if (customerType == 2)
					{
						manager.PlayMaleAngry();
					}
				}
				if (waitingTime <= 0f)
				{
					if (BMTutorial.available[BMTutorial.tutorialCustomerTime])
					{
						BMTutorial.GetInstance().StartTutorial_CustomerTime();
					}
					GoAway();
				}
				if (BMGameplayManager.GetTimeProgress() >= 1f)
				{
					GoAway();
				}
			}
			// At most one finished order is taken per step, and bubbles are removed for order
			// slots the place store has emptied.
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
					// The happy sound plays only if more than a quarter of patience remains when
					// the last order is done.
					if (waitingTime / startTime > 0.25f)
					{
						if (customerType == 1)
						{
							manager.PlayFemaleHappy();
						}
						else if (customerType == 2)
						{
							manager.PlayMaleHappy();
						}
					}
					GoAway();
				}
				// Each finished order adds back addTime, capped at the starting patience.
				waitingTime += addTime;
				if (waitingTime > startTime)
				{
					waitingTime = startTime;
				}
			}
			// The face index grows as patience drops: with 4 faces, full patience gives 0, 60%
			// gives 4 - round(2.4) = 2, and 10% gives 4, which is out of range, so the last face
			// stays.
			int num = faceTypes - (int)Mathf.Round(waitingTime / startTime * faceTypes);
			if (currFace != num && num < faceTypes && num >= 0)
			{
				currFace = num;
				faceSprite.sprite = faces[currFace];
			}
			if (eyesAnimator.GetCurrentAnimatorStateInfo(0).IsName(animationsName[0]))
			{
				delayAnim -= Time.fixedDeltaTime;
				if (delayAnim <= 0f)
				{
					delayAnim = Random.Range(3f, 10f);
					// Random.Range with ints excludes the upper bound, and starts at 1, so the
					// idle animation at index 0 is never picked here.
					int num2 = Random.Range(1, animationsName.Length);
					eyesAnimator.Play(animationsName[num2]);
				}
			}
			blinkDelay -= Time.fixedDeltaTime;
			if (blinkDelay <= 0f)
			{
				blinkDelay = Random.Range(3f, 8f);
				eyesClsed.GetComponent<Animator>().Play(0);
			}
		}

		public void GoTo(Vector2 dest)
		{
			tempDest = dest;
			tempDest.y = dest.y + bodyHeight;
			// Absolute per-axis distances are normalized so both axes arrive together: from (0,0)
			// to (3,4) the steps split 0.6 to 0.8.
			moveVector.x = Mathf.Abs(tempDest.x - base.transform.position.x);
			moveVector.y = Mathf.Abs(tempDest.y - base.transform.position.y);
			moveVector.Normalize();
			isMoving = true;
			placeStore.SetWaiting(value: false);
			// Each place gets its own band of six sorting orders while walking: place 0 uses -60
			// to -56 and place 1 uses -54 to -50, so neighbours never interleave.
			SetLayer(moveLayer + placeID * 6);
		}

		public void GoAway()
		{
			base.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			orderList.DestroyAll();
			Object.Destroy(orderBackground);
			orderBackground = null;
			if (customerTimer != null)
			{
				Object.Destroy(customerTimer);
			}
			customerTimer = null;
			customerTimerInfo = null;
			// Payment happens only if a money place was assigned and holds nothing yet; a zero
			// amount frees the money slot instead, and only this branch counts a completed
			// customer.
			if (moneyPlace != null && moneyPlace.GetContainer() == null)
			{
				if (placeStore.GetMoney() > 0f)
				{
					float num = placeStore.GetMoney();
					float num2 = 0f;
					float num3 = waitingTime / startTime;
					float tipLevel = BMCustomerTimer.tipLevel;
					if (num3 > tipLevel)
					{
						float tipValue = BMUserCareer.levelInfo[BMUserCareer.GetCurrentLevelID()].tipValue;
						// The tip grows linearly above tipLevel and reaches the full tipValue
						// share at full patience: tipLevel 0.5, ratio 0.75, money 10, tip amount 0
						// and tipValue 0.2 give ceil(0.5 × 2) = 1.
						num2 = (int)Mathf.Ceil((num3 - tipLevel) * (1f / (1f - tipLevel)) * ((num + BMUserCareer.GetTipAmount()) * tipValue));
					}
					BMGameplayManager.AddTipMoney(num2);
					moneyPlace.SetMoney(num + num2);
					moneyPlace.SetContainer(BMCustomerManager.GetObjectForMoney((int)num, (int)num2));
				}
				else
				{
					BMCustomerManager.emptyPlace[moneyPlace.GetMoneyID()] = true;
				}
				BMGameplayManager.AddCompleteCustomer();
			}
			GoTo(endPosition);
		}

		private void SetLayer(int layer)
		{
			bodySprite.sortingOrder = layer;
			headSprite.sortingOrder = layer + 1;
			eyes.GetComponent<SpriteRenderer>().sortingOrder = layer + 2;
			eyesClsed.GetComponent<SpriteRenderer>().sortingOrder = layer + 3;
			faceSprite.sortingOrder = layer + 4;
		}

		public void SetManager(BMCustomerManager manager)
		{
			this.manager = manager;
		}

		public void SetPlaceID(int id)
		{
			placeID = id;
		}

		public void HighlightOrder(int id)
		{
			orderList.HighlightOrder(id);
		}

		public void SetWaitingTime(float time)
		{
			waitingTime = time;
			startTime = time;
		}

		public void SetStartPosition(Vector2 pos)
		{
			startPosition = pos;
		}

		public void SetEndPosition(Vector2 pos)
		{
			endPosition = pos;
		}

		public void SetWaitPosition(Vector2 pos)
		{
			waitPosition = pos;
		}

		public void SetMoneyPlace(BMPlaceStore moneyPlace)
		{
			this.moneyPlace = moneyPlace;
		}

		/// <summary>
		/// Null-checked cleanup for removing a customer outright at any point in its walk.
		/// </summary>
		public void Destroy()
		{
			if (orderList != null)
			{
				orderList.DestroyAll();
			}
			if (orderBackground != null)
			{
				Object.Destroy(orderBackground);
			}
			orderBackground = null;
			if (customerTimer != null)
			{
				Object.Destroy(customerTimer);
			}
			customerTimer = null;
			customerTimerInfo = null;
			Object.Destroy(base.gameObject);
		}
	}
}
