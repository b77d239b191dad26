/*
 * Runs one station of a food-serving game, whose `type` makes it an ingredient source, plate,
 * trash bin, customer seat or money slot. Each station holds at most one food object in
 * `container`. FixedUpdate advances `prepareValue` from 0 to 1 to cook that food and from 1 to 2
 * to burn it, and each time it swaps the object for the one `menuCard.FindDish` maps to the next
 * state. The mouse handlers share the static `BMHoldObject` state: OnMouseDown sets the origin and
 * the held food, OnMouseOver sets the destination, and OnMouseUp decides the drop by the
 * destination's type. PutOnDestPlace and AutoPutOnDestPlace fake a drag by filling `BMHoldObject`
 * and calling OnMouseUp directly.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace GalleNo.SushiManager
{
	/// <summary>
	/// Unity only sends OnMouseDown, OnMouseOver, OnMouseDrag and OnMouseUp to objects with a
	/// collider. The trash branch of OnMouseUp also reads this collider's bounds.
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
	public class BMPlaceStore : MonoBehaviour
	{
		/// <summary>
		/// `active` gates picking up, dropping and cooking. `type` decides in Start which of
		/// canPickUp and canPutDown are on. `scale` multiplies the food's own GetScale whenever
		/// food is placed here.
		/// </summary>
		[Header("Settings")]
		public bool active = true;
		public BMStoreType type;
		public float scale = 1;
		[Header("Creator")]
		public bool visible;
		/// <summary>
		/// The store's sprite is disabled while its item is held and enabled again in OnMouseUp.
		/// </summary>
		public bool hideOnTouch;
		/// <summary>
		/// When infinite is false, `counter` limits the supply and drops by one on each successful
		/// drop onto a plate, trash or customer.
		/// </summary>
		public bool infinite = true;
		public int counter;
		public GameObject ingredient;

		[Header("Plate")]
		public bool onlyRequired;
		public GameObject[] requiredType;
		/// <summary>
		/// If non-empty, the held food's state must equal one entry. An empty array accepts any
		/// state.
		/// </summary>
		public int[] requiredState;
		public BMMenuCard menuCard;
		/// <summary>
		/// Food matching any of these prefabs (CompareIngredients with true) is refused by the
		/// plate and goes back to its origin.
		/// </summary>
		public GameObject[] IgnoredObjectsWithState;
		/// <summary>
		/// Plates tried in array order when a drop onto this plate fails.
		/// </summary>
		public BMPlaceStore[] AlternativePlates;

		[Header("Customer")]
		public GameObject[] orders;
		/// <summary>
		/// Sorting order for `container`. The cooking preview is drawn at layer + 1 so that it
		/// shows on top.
		/// </summary>
		public int layer;
		/// <summary>
		/// If above 0, SetContainer advances incoming food whose state differs from this value.
		/// </summary>
		public int state;
		/// <summary>
		/// Cooking progress per second. For example, 0.5 takes the food from 0 to 1 in two seconds.
		/// </summary>
		public float prepareSpeed;
		/// <summary>
		/// Burn progress per second, from 1 to 2, counted only after cooking completes.
		/// </summary>
		public float burnSpeed;
		/// <summary>
		/// Fades in a preview of the next-state dish over the current one while cooking.
		/// </summary>
		public bool transition;
        public AudioSource prepareSound;
        public AudioSource prepareEndSound;
        public AudioSource putComponentSound;

        /// <summary>
        /// When set, the cooked result is sent to the first free destPlaceStore as soon as cooking
        /// finishes.
        /// </summary>
        public bool autoPutOnDestPlace;
		/// <summary>
		/// Candidate destinations for tap-to-send, searched in array order.
		/// </summary>
		public GameObject[] destPlaceStore;

		[Header("Tap + Drag + Drop")]
		public bool hasDoubleTapSupport;
		public bool isDoubleTap;
		public float doubleTapDetectTime = .5f;
		/// <summary>
		/// Starts at negative infinity so that the first tap can never count as a double tap.
		/// </summary>
		public float lastTapTime = float.NegativeInfinity;

		/// <summary>
		/// The single food object this store owns. Its position and scale are set by SetContainer.
		/// </summary>
		protected GameObject container;
		/// <summary>
		/// The next-state preview, created once per cooking run and destroyed when cooking
		/// completes.
		/// </summary>
		protected GameObject prepareContainer;
		protected bool canPickUp;
		protected bool canPutDown;
		/// <summary>
		/// True while cooking progresses. It blocks picking the item up in OnMouseDown.
		/// </summary>
		bool prepare;
		protected float prepareValue;
		/// <summary>
		/// Copy of the preview sprite's color whose alpha is overwritten each tick.
		/// </summary>
		Color transitionColor;
		int doneOrders;

		/// <summary>
		/// Set from outside through SetWaiting. A customer refuses all food while this is false.
		/// </summary>
		bool isWaiting;

		/// <summary>
		/// For a customer, the sum of served dish prices. For a money slot, the amount paid out on
		/// tap.
		/// </summary>
		float money;
		/// <summary>
		/// Index into BMCustomerManager.emptyPlace that is marked free when this money is
		/// collected.
		/// </summary>
		int moneyID;

		/// <summary>
		/// Makes FixedUpdate glide `container` back to this store instead of snapping it.
		/// </summary>
		bool backMove;

		/// <summary>
		/// Plates already attempted during one chain of recursive OnMouseUp calls, so alternatives
		/// don't loop.
		/// </summary>
		readonly HashSet<GameObject> triedAlternatives = new HashSet<GameObject>();

		/// <summary>
		/// Destroys the owned objects and zeroes the counters. Unity's overloaded null check treats
		/// a destroyed object as null once destruction completes at the end of the frame.
		/// </summary>
		public void Reset()
		{
			Destroy(container);
			Destroy(prepareContainer);

			prepareValue = 0;
			doneOrders = 0;
			isWaiting = false;
			money = 0;
			moneyID = 0;
		}

		/// <summary>
		/// Sets the interaction permissions per type: Ingredient can only be picked from, Trash and
		/// Customer only dropped on, Plate and Money both. Any other type keeps both false.
		/// </summary>
		public virtual void Start()
		{
			if (type == BMStoreType.Ingredient)
			{
				canPickUp = true;
				canPutDown = false;

				// Refreshes the price on the ingredient template so that copies made from it carry
				// the updated value.
				if (ingredient != null) ingredient.GetComponent<BMFoodContainer>().UpdatePrice();
			}
			else if (type == BMStoreType.Plate)
			{
				canPickUp = true;
				canPutDown = true;
			}
			else if (type == BMStoreType.Trash)
			{
				canPickUp = false;
				canPutDown = true;
			}
			else if (type == BMStoreType.Customer)
			{
				canPickUp = false;
				canPutDown = true;
			}
			else if (type == BMStoreType.Money)
			{
				canPickUp = true;
				canPutDown = true;
			}

			prepare = false;
			doneOrders = 0;
			prepareValue = 0;
		}

		/// <summary>
		/// Each fixed tick runs these steps in order: pause handling, gliding back, respawning,
		/// cooking, tutorial checks, then burning.
		/// </summary>
		public virtual void FixedUpdate()
		{
			// While paused, sounds are paused and every later step is skipped, so prepareValue
			// stays frozen.
			if (BMGameplayManager.pause)
			{
                if (prepareSound != null && prepareSound.isPlaying)
                {
                    prepareSound.Pause();
                }
                if (prepareEndSound != null && prepareEndSound.isPlaying)
                {
                    prepareEndSound.Pause();
                }

                return;
			}
			else
			{
				// Called on every unpaused tick. Unpausing a sound that isn't paused does nothing.
				if (prepareSound != null)
				{
                    prepareSound.UnPause();
				}
				if (prepareEndSound != null && prepareEndSound.isPlaying)
				{
					prepareEndSound.UnPause();
				}
			}

			// Each axis moves by a Lerp factor of fixedDeltaTime × |gap| × 15. For example, a gap
			// of 2 at 0.02 s gives 0.6. The gap is floored at 0.01 so that the move keeps making
			// progress near the target.
			if (container != null && backMove)
			{
				Vector3 p1 = container.transform.position;
				Vector3 p2 = transform.position;
				if (p1.x != p2.x || p1.y != p2.y || p1.z != p2.z)
				{
					Vector3 offset = p2 - p1;
					offset.x = Mathf.Abs(offset.x); offset.x = offset.x < .01f ? .01f : offset.x;
					offset.y = Mathf.Abs(offset.y); offset.y = offset.y < .01f ? .01f : offset.y;
					offset.z = Mathf.Abs(offset.z); offset.z = offset.z < .01f ? .01f : offset.z;

					float speed = 15;
					p1.x = BMApplicationData.Lerp(p1.x, p2.x, Time.fixedDeltaTime * offset.x * speed);
					p1.y = BMApplicationData.Lerp(p1.y, p2.y, Time.fixedDeltaTime * offset.y * speed);
					p1.z = BMApplicationData.Lerp(p1.z, p2.z, Time.fixedDeltaTime * offset.z * speed);

					container.transform.position = p1;
				}
				else
				{
					backMove = false;
					container.GetComponent<SpriteRenderer>().sortingOrder = layer;
					float containerScale = container.GetComponent<BMFoodContainer>().GetScale() * scale;
					container.transform.localScale = new Vector3(containerScale, containerScale, 1);
				}
			}

			// A visible ingredient store refills its empty display slot, as long as its supply
			// allows.
			if (type == BMStoreType.Ingredient && visible && container == null)
			{
				if (ingredient != null && (infinite || counter > 0))
				{
					SetContainer(Instantiate(ingredient));
				}
			}

			if (container != null)
			{
				// Cooking runs only below 1 and stops once the level has ended.
				if (active && prepareSpeed > 0 && prepareValue < 1 && !BMGameplayManager.endLevel)
				{
					// Starts the sound during the first fifth of progress if it isn't already
					// playing.
					if (prepareValue <= .2f && prepareSound != null && !prepareSound.isPlaying) prepareSound.Play();

					prepareValue += Time.fixedDeltaTime * prepareSpeed;
					prepare = true;

					if (transition)
					{
						// The preview is looked up once per run from the state after the current
						// one. A null result means no preview.
						if (prepareContainer == null)
						{
							BMFoodContainer fc = container.GetComponent<BMFoodContainer>();
							GameObject next = menuCard.FindDishState(fc, fc.state + 1);
							if (next != null)
							{
								prepareContainer = next;
								prepareContainer.transform.position = transform.position;
							    prepareContainer.GetComponent<SpriteRenderer>().sortingOrder = layer + 1;
								transitionColor = prepareContainer.GetComponent<SpriteRenderer>().color;
								float prepareContainerScale = prepareContainer.GetComponent<BMFoodContainer>().GetScale() * scale;
				    			prepareContainer.transform.localScale = new Vector3(prepareContainerScale, prepareContainerScale, 1);
								prepareContainer.transform.rotation = container.transform.rotation;
							}
						}
						// Alpha follows progress, clamped to 1. For example, prepareValue 0.4
						// gives a 40% opaque preview.
						transitionColor.a = prepareValue > 1 ? 1 : prepareValue;
						if (prepareContainer != null) prepareContainer.GetComponent<SpriteRenderer>().color = transitionColor;
					}

					// Clamping to exactly 1 makes the burn phase start from a known value. If
					// FindDish finds nothing, the old object stays with its state already
					// incremented.
					if (prepareValue >= 1)
					{
						prepareValue = 1;

                        if (prepareSound != null) prepareSound.Stop();
                        if (prepareEndSound != null) prepareEndSound.Play();

						if (prepareContainer != null)
						{
							Destroy(prepareContainer);
							prepareContainer = null;
						}
						BMFoodContainer data = container.GetComponent<BMFoodContainer>();
						data.state++;
						GameObject ingredient = menuCard.FindDish(data);
						if (ingredient != null)
						{
							Destroy(container);
							SetContainer(ingredient);
						}

						prepare = false;

						if(autoPutOnDestPlace)
						{
							AutoPutOnDestPlace();
						}
					}
				}

                // Tutorial Update
                if (BMTutorial.isTutorial)
                {
                    // Checked on every tick of any store with food. Each tutorial step advances
                    // once its target slots receive a container, or once the origin store finishes
                    // cooking.
                    if (BMTutorial.tutorialID == BMTutorial.tutorialBakePizza)
                    {
                        if (BMTutorial.possibleDestinations.Any(x => x.GetContainer() != null))
                        {
                            BMTutorial.GetInstance().ClearTutorial();
                            BMTutorial.GetInstance().StartTutorial_GivePizza();
                        }
                    }
                    else if (BMTutorial.tutorialID == BMTutorial.tutorialGivePizza)
                    {
                        if (BMTutorial.moneySlots.Any(x => x.GetContainer() != null))
                        {
                            BMTutorial.GetInstance().ClearTutorial();
                            BMTutorial.GetInstance().StartTutorial_TakeMoney();
                        }
                    }
                    else if (BMTutorial.tutorialID == BMTutorial.tutorialPourTea)
                    {
                        if (BMTutorial.origin.prepareValue >= 1)
                        {
                            BMTutorial.GetInstance().ClearTutorial();
                            BMTutorial.GetInstance().StartTutorial_GiveJuice();
                        }
                    }
                }

				// burn

				if (burnSpeed > 0 && prepareValue >= 1 && prepareValue < 2 && container != BMHoldObject.container && !BMGameplayManager.endLevel)
				{
					prepareValue += Time.fixedDeltaTime * burnSpeed;
					if (prepareValue >= 2)
					{
						BMFoodContainer data = container.GetComponent<BMFoodContainer>();
						data.state++;
						GameObject ingredient = menuCard.FindDish(data);
						if (ingredient != null)
						{
							Destroy(container);
							SetContainer(ingredient);
						}
					}
				}
			}
		}

		/// <summary>
		/// Keeps the held food under the pointer. A depth of the camera's negated z puts the point
		/// on the z = 0 plane for a camera looking along +z.
		/// </summary>
		void OnMouseDrag()
		{
			if (BMHoldObject.container != null)
			{
				BMHoldObject.container.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
			}
		}

		public void OnMouseDown()
		{
			if (BMGameplayManager.pause) return;

			// Tutorial
			if (BMTutorial.isTutorial)
			{
				// Taps are ignored during the welcome and bake steps. While a tutorial origin is
				// set, only that store reacts.
				if (BMTutorial.tutorialID == BMTutorial.tutorialWelcome || BMTutorial.tutorialID == BMTutorial.tutorialBakePizza) return;

				if (BMTutorial.origin != null && !BMTutorial.origin.Equals(this)) return;

                if (BMTutorial.tutorialID == BMTutorial.tutorialTakeMoney && BMTutorial.origin.Equals(this))
                {
                    BMTutorial.GetInstance().ClearTutorial();
                    BMTutorial.GetInstance().StartTutorial_PourJuice();
                }
            }

			// double tap
			if (hasDoubleTapSupport)
			{
				// A tap counts as double if it comes before the previous tap time plus the window.
				// For example, a tap at 3.3 after one at 3.0 with a 0.5 window counts.
				float lastTime = lastTapTime + doubleTapDetectTime;

				lastTapTime = Time.time;
				isDoubleTap = (lastTime > Time.time);

				// An ingredient double tap sends the item straight to a destination. Other types
				// reset, so a third tap doesn't chain.
				if (isDoubleTap)
				{
					if (type == BMStoreType.Ingredient)
					{
						AutoPutOnDestPlace();
						return;
					}
					
					isDoubleTap = false;
					lastTapTime = float.NegativeInfinity;
				}
			}

			// Collecting frees the seat slot, adds the money and shows an effect. The value is set
			// on the loaded prefab before it is instantiated, so the clone carries it.
			if (type == BMStoreType.Money && container != null)
			{
				// take money
				BMCustomerManager.emptyPlace[moneyID] = true;
				Destroy(container);
				container = null;

				BMGameplayManager.AddMoney(money);

				GameObject effect = Resources.Load<GameObject>("MoneyChangeEffect");
				effect.GetComponent<MoneyChangeEffect>().SetMoneyValue(money);
				Instantiate(effect, transform.position, effect.transform.rotation);

				return;
			}

			// Pickup needs a free hold and no cooking in progress, so only one item can be dragged
			// at a time.
			if (active && canPickUp && BMHoldObject.origin == null && !prepare && !BMGameplayManager.endLevel)
			{
				bool doubleTapRequired = true;

				// With double-tap support, execution only gets here with isDoubleTap false, so
				// such stores always fall through to dragging. Without support, a tap first tries
				// to send the item, and the tap ends whenever destinations are configured, even if
				// none is free.
				if (hasDoubleTapSupport && !isDoubleTap) doubleTapRequired = false;

				if (doubleTapRequired && (PutOnDestPlace() || destPlaceStore.Length > 0)) return;

				Vector3 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));

				// holded object is ingredient
				if (type == BMStoreType.Ingredient && (infinite || counter > 0))
				{
					if (hideOnTouch) gameObject.GetComponent<SpriteRenderer>().enabled = false;

					// Reuses the displayed item if there is one, otherwise creates a new one at
					// the pointer.
					if (container != null)
					{
						BMHoldObject.SetContainer(gameObject, container);
					}
					else
					{
						BMHoldObject.SetContainer(gameObject, Instantiate(ingredient, worldPoint, Quaternion.identity));
					}
				}
				// holded object is plate
				else if (type == BMStoreType.Plate && container != null)
				{
					BMHoldObject.SetContainer(gameObject, container);
				}
			}
		}

		/// <summary>
		/// Runs each frame the pointer is over a store that accepts drops while something is held.
		/// It restores the previous destination's food scale, makes this store the destination, and
		/// then highlights it.
		/// </summary>
		void OnMouseOver()
		{
			if (active && canPutDown && BMHoldObject.container != null)
			{
				BMPlaceStore storeDestination;
				if (BMHoldObject.destination != null)
				{
					storeDestination = BMHoldObject.destination.GetComponent<BMPlaceStore>();

					if (storeDestination != null)
					{
						GameObject containerDestination = storeDestination.GetContainer();
						if (containerDestination != null)
						{
							float containerScale = containerDestination.GetComponent<BMFoodContainer>().GetScale() * storeDestination.scale;
							containerDestination.transform.localScale = new Vector3(containerScale, containerScale, 1);
						}
					}
				}

				BMHoldObject.SetDestination(gameObject);
				storeDestination = BMHoldObject.destination.GetComponent<BMPlaceStore>();

				// Non-customer destinations show their food 5% larger as drop feedback.
				if (storeDestination.type != BMStoreType.Customer)
				{
					if (storeDestination != null)
					{
						GameObject containerDestination = storeDestination.GetContainer();
						if (containerDestination != null)
						{
							float containerScale = containerDestination.GetComponent<BMFoodContainer>().GetScale() * storeDestination.scale * 1.05f;
							containerDestination.transform.localScale = new Vector3(containerScale, containerScale, 1);
						}
					}
				}
				else
				{
					BMFoodContainer fcHold = BMHoldObject.container.GetComponent<BMFoodContainer>();

					// A waiting customer highlights only the first order matching the held food.
					if (storeDestination.isWaiting)
					{
						int count = storeDestination.orders.Length;

						for (int i = 0; i < count; i++)
						{
							if (storeDestination.orders[i] != null && fcHold.CompareIngredients(storeDestination.orders[i].GetComponent<BMFoodContainer>()))
							{
								storeDestination.gameObject.GetComponent<BMCustomer>().HighlightOrder(i);
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Unity sends OnMouseUp to the collider the press started on, so the drop target is read
		/// from BMHoldObject.destination rather than from this store.
		/// </summary>
		public void OnMouseUp()
		{
			// Food containing rice is refused by customers. It returns to its origin, or is
			// destroyed if it came from a hidden ingredient store.
			if (BMHoldObject.destination && BMHoldObject.destination.GetComponent<BMPlaceStore>().type == BMStoreType.Customer && BMHoldObject.container != null)
			{
				BMFoodContainer fcContainer = BMHoldObject.container.GetComponent<BMFoodContainer>();
				if (fcContainer.ingredients.Contains(BMIngredient.Rice))
				{
					BMPlaceStore origin = BMHoldObject.origin.GetComponent<BMPlaceStore>();
					if (origin.type == BMStoreType.Ingredient && !origin.visible)
					{
						Destroy(BMHoldObject.container);
						origin.container = null;
						BMHoldObject.origin = null;
					}
					else
					{
						origin.SetContainer(BMHoldObject.container);
						BMHoldObject.Clear();
					}
					return;
				}
			}

			// tutorial
			if (BMTutorial.isTutorial)
			{
				// `o` ends up holding the drop destination and `d` the pickup origin.
				BMPlaceStore o = null;
				BMPlaceStore d = null;

				if (BMHoldObject.origin != null) d = BMHoldObject.origin.GetComponent<BMPlaceStore>();
				if (BMHoldObject.destination != null) o = BMHoldObject.destination.GetComponent<BMPlaceStore>();

				// Dropping anywhere other than the tutorial's destination is cancelled by nulling
				// the destination, which sends the food down the return-to-origin branch below.
				if (BMTutorial.destination != null && !BMTutorial.destination.Equals(o) && BMTutorial.tutorialID != BMTutorial.tutorialCreatePizza && BMTutorial.tutorialID != BMTutorial.tutorialTakeCake)
				{
					BMHoldObject.destination = null;
				}

				// These steps advance when the tutorial origin's item is dropped on a store under
				// a SushiRoller: TakeCake moves to CreatePizza, and CreatePizza moves to
				// BakePizza.
				if (BMTutorial.tutorialID == BMTutorial.tutorialCreatePizza || BMTutorial.tutorialID == BMTutorial.tutorialTakeCake)
				{
					if (o)
					{
						BMPlaceStore plateStore = o.GetComponent<BMPlaceStore>();
						SushiRoller roller = o.GetComponentInParent<SushiRoller>();
						if (roller && plateStore && BMTutorial.origin.Equals(d))
						{
							if (BMTutorial.tutorialID == BMTutorial.tutorialCreatePizza)
							{
								BMTutorial.GetInstance().ClearTutorial();
								BMTutorial.GetInstance().StartTutorial_BakePizza();
							}
							if(BMTutorial.tutorialID == BMTutorial.tutorialTakeCake)
							{
								BMTutorial.GetInstance().ClearTutorial();
								BMTutorial.GetInstance().StartTutorial_CreatePizza();
							}
						}
					}

				}
				else if (BMTutorial.tutorialID == BMTutorial.tutorialGivePizza)
				{
					if (BMTutorial.destination.Equals(o) && BMTutorial.origin.Equals(d))
					{
						BMTutorial.GetInstance().ClearTutorial();
						BMTutorial.GetInstance().StartTutorial_TakeMoney();
					}
				}
				else if (BMTutorial.tutorialID == BMTutorial.tutorialGiveJuice)
				{
					if (BMTutorial.destination.Equals(o) && BMTutorial.origin.Equals(d))
					{
						BMTutorial.GetInstance().ClearTutorial();
						BMTutorial.GetInstance().StartTutorial_Completed();
					}
				}
				else if (BMTutorial.tutorialID == BMTutorial.tutorialGiveCookie && BMTutorial.destination.Equals(o) && BMTutorial.origin.Equals(d))
				{
					BMTutorial.GetInstance().ClearTutorial();
				}
			}

			// Shows the origin's sprite again that was hidden on pickup.
			if (BMHoldObject.origin != null && BMHoldObject.origin.GetComponent<BMPlaceStore>().hideOnTouch)
			{
				BMHoldObject.origin.GetComponent<SpriteRenderer>().enabled = true;
			}

			// Handles drops onto a different store. A drop back onto the origin, or onto nothing,
			// goes to the else branch.
			if (BMHoldObject.destination != null && BMHoldObject.container != null && BMHoldObject.origin.GetInstanceID() != BMHoldObject.destination.GetInstanceID())
			{
				BMPlaceStore store = BMHoldObject.destination.GetComponent<BMPlaceStore>();
				BMPlaceStore holdStore = BMHoldObject.origin.GetComponent<BMPlaceStore>();

				bool finalPut = false;

				if (store.type == BMStoreType.Trash)
				{
					if (holdStore.type == BMStoreType.Ingredient && !holdStore.infinite) holdStore.counter--;
					if (BMHoldObject.container != null)
					{
						// The charge is the food's price, capped at the current balance. For
						// example, a price of 5 with 3 in the bank charges 3, so the balance can't
						// go below zero this way.
						float moneyReward = -Mathf.Min(BMHoldObject.container.GetComponent<BMFoodContainer>().price, BMGameplayManager.GetMoney());
						BMGameplayManager.AddMoney(moneyReward);
						
						GameObject effect = Resources.Load<GameObject>("MoneyChangeEffect");
						effect.GetComponent<MoneyChangeEffect>().SetMoneyValue(moneyReward);
						Instantiate(effect, store.transform.position - Vector3.up * store.GetComponent<BoxCollider2D>().bounds.max.y / 2, effect.transform.rotation);
					}
					holdStore.container = null;
					Destroy(BMHoldObject.container);
					finalPut = true;
				}
				else if (store.type == BMStoreType.Money)
				{
					if (holdStore.type == BMStoreType.Ingredient)
					{
						if (holdStore.visible)
						{
							holdStore.SetContainer(BMHoldObject.container);
						}
						else
						{
							Destroy(BMHoldObject.container);
							holdStore.container = null;
						}
					}
					else if (holdStore.type == BMStoreType.Plate)
					{
						holdStore.SetContainer(BMHoldObject.container);
					}
				}
				else if (store.type == BMStoreType.Plate)
				{
					// Moves the food onto the plate before PutOnPlate so that it sits in place
					// whether it is accepted or combined.
					BMHoldObject.container.transform.position = store.transform.position;
					if (PutOnPlate())
					{
						if (holdStore.type == BMStoreType.Ingredient && !holdStore.infinite) holdStore.counter--;
						// The origin gives up the item, because the plate now owns it or it was
						// merged into a new dish.
						holdStore.container = null;
						finalPut = true;

						// Destroy takes effect at the end of the frame, so the component can still
						// be read here after a combine.
						BMFoodContainer containerData = BMHoldObject.container.GetComponent<BMFoodContainer>();
						if (containerData && containerData.putSoundName != string.Empty)
						{
							BMSoundManager.PlaySound(containerData.putSoundName);
						}
					}
					else
					{
						BMPlaceStore holdDestination = BMHoldObject.destination.GetComponent<BMPlaceStore>();

						// Check if ignored object and put it back
						if (CheckIfIgnored(holdDestination))
						{							
							holdStore.SetContainer(BMHoldObject.container);
							BMHoldObject.container = null;
							BMHoldObject.Clear();
							return;
						}

						// try to put ingredients into another plate
						bool alternateOptionExists = false;
						if (BMHoldObject.container != null)
						{
							foreach (var altPlates in BMHoldObject.destination.GetComponent<BMPlaceStore>().AlternativePlates)
							{
								if(altPlates.container == null && !triedAlternatives.Contains(altPlates.gameObject))
								{
									triedAlternatives.Add(BMHoldObject.destination);
									BMHoldObject.destination = altPlates.gameObject;
									alternateOptionExists = true;
									break;
								}
							}
						}

						if (alternateOptionExists)
						{
							OnMouseUp();
							triedAlternatives.Clear();
						}
						// otherwise put it back
						else if (holdStore.type == BMStoreType.Ingredient)
						{
							if (holdStore.visible)
							{
								holdStore.SetContainer(BMHoldObject.container);
							}
							else
							{
								Destroy(BMHoldObject.container);
								holdStore.container = null;
							}
						}
						else if (holdStore.type == BMStoreType.Plate)
						{
							holdStore.SetContainer(BMHoldObject.container);
						}
					}
				}
				else if (store.type == BMStoreType.Customer)
				{
					// On success the served food is destroyed. Its price and the order count were
					// already recorded on the customer by PutOnCustomer.
					if (PutOnCustomer())
					{
						if (holdStore.type == BMStoreType.Ingredient && !holdStore.infinite) holdStore.counter--;
						Destroy(BMHoldObject.container);
						store.container = null;
						finalPut = true;

						BMFoodContainer containerData = BMHoldObject.container.GetComponent<BMFoodContainer>();
						if (containerData && containerData.putSoundName != string.Empty)
						{
							BMSoundManager.PlaySound(containerData.putSoundName);
						}
					}
					else if (holdStore.type == BMStoreType.Plate || (holdStore.type == BMStoreType.Ingredient && holdStore.visible))
					{
						holdStore.SetContainer(BMHoldObject.container);
					}
					else
					{
						Destroy(BMHoldObject.container);
					}
				}

				if (finalPut)
				{
					// The origin's sound takes priority over the destination's.
					if (holdStore.putComponentSound != null)
					{
						holdStore.putComponentSound.Play();
					}
                    else if (store.putComponentSound != null)
                    {
                        store.putComponentSound.Play();
                    }

					// Resets the origin's progress so that its next item starts cooking from zero.
					holdStore.prepareValue = 0;
				}
			}
			else if (BMHoldObject.container != null)
			{
				// Without a valid destination, food returns to a plate or visible ingredient
				// origin, or is destroyed.
				BMPlaceStore holdStore = BMHoldObject.origin.GetComponent<BMPlaceStore>();
				if (holdStore.type == BMStoreType.Plate)
				{
					holdStore.SetContainer(BMHoldObject.container);
				}
				else if (holdStore.type == BMStoreType.Ingredient && holdStore.visible)
				{
					holdStore.SetContainer(BMHoldObject.container);
				}
				else
				{
					Destroy(BMHoldObject.container);
				}
			}

			// Ends every drop path that reaches here with the hold emptied.
			BMHoldObject.Clear();
		}

		/// <summary>
		/// Food that is currently held isn't snapped: backMove makes FixedUpdate glide it back.
		/// Afterwards, if this store fixes a state and the food's state differs, the state is
		/// incremented and the mapped dish replaces it. This repeats through recursion while the
		/// new object's state still differs.
		/// </summary>
		public virtual void SetContainer(GameObject temp)
		{
			if (BMHoldObject.container != temp)
			{
				container = temp;
				container.transform.position = transform.position;
				container.GetComponent<SpriteRenderer>().sortingOrder = layer;
				float containerScale = container.GetComponent<BMFoodContainer>().GetScale() * scale;
    			container.transform.localScale = new Vector3(containerScale, containerScale, 1);
			}
			else
			{
				container = temp;
				backMove = true;
			}

			BMFoodContainer data = container.GetComponent<BMFoodContainer>();
			if (state > 0 && data.state != state)
			{
				data.state ++;
				GameObject ingredient = menuCard.FindDish(data);
				if (ingredient != null)
				{
					Destroy(container);
					SetContainer(ingredient);
				}
			}
		}

		/// <summary>
		/// Finds the first enabled, active destination with no food, puts this store's item in the
		/// hold, and runs the normal drop through OnMouseUp. It returns true once a destination is
		/// found, even if the drop was then refused.
		/// </summary>
		public bool PutOnDestPlace()
		{
			int destCount = destPlaceStore.Length;
			for (int i = 0; i < destCount; i++)
			{
				if (destPlaceStore[i] != null && destPlaceStore[i].activeSelf)
				{
					BMPlaceStore d = destPlaceStore[i].GetComponent<BMPlaceStore>();
					if (d.active && d.container == null)
					{
						// holded object is ingredient
						if (type == BMStoreType.Ingredient && (infinite || counter > 0))
						{
							if (container != null)
							{
								BMHoldObject.SetContainer(gameObject, container);
							}
							else
							{
								BMHoldObject.SetContainer(gameObject, Instantiate(ingredient, destPlaceStore[i].transform.position, Quaternion.identity));
							}
						}
						// holded object is plate
						else if (type == BMStoreType.Plate && container != null)
						{
							BMHoldObject.SetContainer(gameObject, container);                                    
						}

						BMHoldObject.destination = destPlaceStore[i];
						OnMouseUp();
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Same search as PutOnDestPlace, but it saves and restores the hold around the call.
		/// FixedUpdate can then use it without cancelling a drag the player has in progress.
		/// </summary>
		public bool AutoPutOnDestPlace()
		{
			GameObject containerCopy = BMHoldObject.container;
			GameObject destinationCopy = BMHoldObject.destination;
			GameObject originCopy = BMHoldObject.origin;
			int destCount = destPlaceStore.Length;
			for (int i = 0; i < destCount; i++)
            {
                if (destPlaceStore[i] != null && destPlaceStore[i].activeSelf)
                {
                    BMPlaceStore d = destPlaceStore[i].GetComponent<BMPlaceStore>();
                    if (d.active && d.container == null)
                    {
						// holded object is ingredient
						if (type == BMStoreType.Ingredient && (infinite || counter > 0))
						{
							if (container != null)
							{
								BMHoldObject.SetContainer(gameObject, container);
							}
							else
							{
								BMHoldObject.SetContainer(gameObject, Instantiate(ingredient, destPlaceStore[i].transform.position, Quaternion.identity));
							}
						}
						// holded object is plate
						else if (type == BMStoreType.Plate && container != null)
						{
							BMHoldObject.SetContainer(gameObject, container);
						}

						BMHoldObject.destination = destPlaceStore[i];
						OnMouseUp();
						BMHoldObject.container = containerCopy;
						BMHoldObject.destination = destinationCopy;
						BMHoldObject.origin = originCopy;
						return true;
					}
                }
            }

			return false;
		}

		/// <summary>
		/// Candies are always accepted by a waiting customer and add time instead of filling an
		/// order. Otherwise, the first matching order adds the price to the customer's money, is
		/// cleared and counted. Anything else returns false.
		/// </summary>
		public bool PutOnCustomer()
		{
			BMPlaceStore customer = BMHoldObject.destination.GetComponent<BMPlaceStore>();
			BMFoodContainer fcHolded = BMHoldObject.container.GetComponent<BMFoodContainer>();

			if (!customer.isWaiting) return false;

			int count = customer.orders.Length;

			// candy
			if(fcHolded.ingredients.Contains(BMIngredient.Candies))
			{
				customer.GetComponent<BMCustomer>().AddTime(BMUserCareer.candyBonusTime);
				return true;
			}

			for (int i = 0; i < count; i++)
			{
				if (customer.orders[i] != null && fcHolded.CompareIngredients(customer.orders[i].GetComponent<BMFoodContainer>()))
				{
					customer.money += fcHolded.price;
					customer.orders[i] = null;
					customer.doneOrders++;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Matches this store's own container instead of the held food, against an explicitly given
		/// customer. This overload skips the candy rule.
		/// </summary>
		public bool PutOnCustomer(GameObject customer)
		{
			BMPlaceStore customerScript = customer.GetComponent<BMPlaceStore>();
			BMFoodContainer fcHolded = container.GetComponent<BMFoodContainer>();

			if (!customerScript.isWaiting) return false;

			int count = customerScript.orders.Length;
			for (int i = 0; i < count; i++)
			{
				if (customerScript.orders[i] != null && fcHolded.CompareIngredients(customerScript.orders[i].GetComponent<BMFoodContainer>()))
				{
					customerScript.money += fcHolded.price;
					customerScript.orders[i] = null;
					customerScript.doneOrders++;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// True if the held food matches any ignored prefab. A null array ignores nothing.
		/// </summary>
		bool CheckIfIgnored(BMPlaceStore destination)
		{
			if(destination.IgnoredObjectsWithState != null)
			{
				//check if object is ignored
				foreach (var ignoredObj in destination.IgnoredObjectsWithState)
				{
					BMFoodContainer fcIgnored = ignoredObj.GetComponent<BMFoodContainer>();
					if (BMHoldObject.container.GetComponent<BMFoodContainer>().CompareIngredients(fcIgnored, true))
					{
						return true;
					}					
				}
			}
			return false;
		}

		/// <summary>
		/// Decides a drop onto BMHoldObject.destination and places or merges the food on success.
		/// On false, the held food is left untouched for the caller to return.
		/// </summary>
		public bool PutOnPlate()
		{
			BMPlaceStore plate = BMHoldObject.destination.GetComponent<BMPlaceStore>();
			if(CheckIfIgnored(plate)) return false;

			//if the plate is free
			if (plate.container == null)
			{
				// make new dish
				if (plate.requiredType.Length == 0)
				{
					plate.SetContainer(BMHoldObject.container);
					return true;
				}
				else
				{
					BMFoodContainer fcHold = BMHoldObject.container.GetComponent<BMFoodContainer>();

					// conditionA means the state is allowed. conditionB is false only when a
					// listed state matched. For example, requiredState {2} with state 2 gives A
					// true and B false. With state 1 the food is refused. An empty list gives A
					// true and B true.
					bool conditionA = false;
					bool conditionB = true;
					for (int i = 0; i < plate.requiredState.Length; i ++)
					{
						if (fcHold.state == plate.requiredState[i])
						{
							conditionA = true;
							conditionB = false;
							break;
						}
					}
					if (plate.requiredState.Length == 0) conditionA = true;

					if (conditionA)
					{
						int count = plate.requiredType.Length;
						// The first required type that matches accepts the food. Exact or similar
						// matching depends on onlyRequired.
						for (int i = 0; i < count; i ++)
						{
							BMFoodContainer fcRequired = plate.requiredType[i].GetComponent<BMFoodContainer>();

                            if (plate.onlyRequired)
                            {
                                if (fcRequired.CompareIngredients(fcHold, conditionB))
                                {
                                    plate.SetContainer(BMHoldObject.container);
                                    return true;
                                }
                            }
                            else
                            {
                                if (fcRequired.CompareSimilarIngredients(fcHold, conditionB))
                                {
                                    plate.SetContainer(BMHoldObject.container);
                                    return true;
                                }
                            }
						}
					}
				}
			}
			// combine dishes if plate is occupied
			else if (plate.requiredType.Length == 0 || (plate.requiredType.Length != 0 && !plate.onlyRequired))
			{
				BMFoodContainer fc1 = plate.container.GetComponent<BMFoodContainer>();
				BMFoodContainer fc2 = BMHoldObject.container.GetComponent<BMFoodContainer>();

				// Joins the plate's ingredients then the held ones in that order. For example, [A]
				// + [B, C] gives [A, B, C]. A temporary object carries the list so that menuCard
				// can look up a dish for it.
				int size = fc1.ingredients.Length + fc2.ingredients.Length;
				GameObject obj = new GameObject();
				BMFoodContainer fcTemp = obj.AddComponent<BMFoodContainer>();

				fcTemp.ingredients = new BMIngredient[size];

				for (int i = 0; i < size; i ++)
				{
					if (i < fc1.ingredients.Length)
					{
						fcTemp.ingredients[i] = fc1.ingredients[i];
						continue;
					}

					int overall = fc1.ingredients.Length;
					fcTemp.ingredients[i] = fc2.ingredients[i - overall];
				}

				GameObject result = plate.menuCard.FindDish(fcTemp);
				Destroy(obj);

				// When no dish matches, both items are kept and the drop counts as refused.
				if (result != null)
				{
					Destroy(plate.container);
					Destroy(BMHoldObject.container);
					plate.SetContainer(result);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Customers accept food in OnMouseOver highlighting and PutOnCustomer only while this is
		/// true.
		/// </summary>
		public void SetWaiting(bool value)
		{
			isWaiting = value;
		}

		public void SetMoneyID(int id)
		{
			moneyID = id;
		}

		public int GetMoneyID()
		{
			return moneyID;
		}

		/// <summary>
		/// True only while cooking is in progress. It is false again once the food is done.
		/// </summary>
		public bool IsPrepared()
		{
			return prepare;
		}

		public GameObject GetContainer()
		{
			return container;
		}

		public void SetMoney(float value)
		{
			money = value;
		}

		public float GetMoney()
		{
			return money;
		}

		/// <summary>
		/// Orders served to this customer since Start or Reset.
		/// </summary>
		public int GetDoneOrders()
		{
			return doneOrders;
		}
	}
}
