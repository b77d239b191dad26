/*
 * Runs one clickable kitchen spot that holds at most one food object and acts according to its
 * store type. Creators hand out ingredients, plates accept and combine food, trash discards it,
 * customers take matching orders and money spots pay out. A drag passes through the static
 * BMHoldObject: OnMouseDown hands it the food, OnMouseOver marks the hovered store as the
 * destination, and OnMouseUp settles the drop by destination type and then clears it. FixedUpdate
 * moves prepareValue from 0 to 1 (cooked) and then to 2 (burnt), and each step swaps in the menu
 * card's dish for the next state.
 */
using System;
using UnityEngine;

namespace GalleNo.BurgerManager
{
	/// <summary>
	/// Unity sends OnMouse* events only to objects that have a collider, so every mouse handler
	/// below depends on this BoxCollider2D.
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
	public class BMPlaceStore : MonoBehaviour
	{
		/// <summary>
		/// Start uses the type to decide whether food can be picked up or put down here, and
		/// OnMouseUp uses the destination's type to choose what a drop does.
		/// </summary>
		public BMStoreType type;

		[Header("Settings")]
		public bool		active		= true;
		/// <summary>
		/// Multiplies the food's own GetScale every time a container is sized for this spot.
		/// </summary>
		public float	scale		= 1.0f;

		[Header("Creator")]
		public bool				visible;
		public bool				hideOnTouch;
		/// <summary>
		/// When infinite is false, counter limits how many items can be handed out. It drops only
		/// when an item is actually consumed by trash, a plate or a customer.
		/// </summary>
		public bool				infinite	= true;
		public int				counter;
		public GameObject		ingredient;

		[Header("Plate")]
		public bool				onlyRequired;
		/// <summary>
		/// PutOnPlate reads these only when the plate is empty. An empty requiredState array
		/// accepts food in any state.
		/// </summary>
		public GameObject[]     requiredType;
		public int[]			requiredState;
		public BMMenuCard		menuCard;
		/// <summary>
		/// CheckIfIgnored rejects held food that matches any of these entries, with state included
		/// in the comparison.
		/// </summary>
		public GameObject[]		IgnoredObjectsWithState;

		[Header("Customer")]
		public GameObject[]		orders;
	
		/// <summary>
		/// Sorting order of the food resting here. The fading preview of the next state is drawn at
		/// layer + 1 so it appears on top.
		/// </summary>
		public int				layer;
		/// <summary>
		/// When above zero, SetContainer moves incoming food one state at a time until its state
		/// equals this value.
		/// </summary>
		public int				state;

		/// <summary>
		/// Units of prepareValue per second. For example, prepareSpeed 0.25 cooks food in 4 s, and
		/// burnSpeed 0.1 then burns it 10 s later.
		/// </summary>
		public float			prepareSpeed;
		public float			burnSpeed;
		public bool				transition;

		public AudioSource		prepareSound;
		public AudioSource		prepareEndSound;
		public AudioSource		putComponentSound;

		/// <summary>
		/// If set, food is sent straight to the first free destPlaceStore as soon as it finishes
		/// cooking.
		/// </summary>
		public bool 			autoPutOnDestPlace;
		public GameObject[]		destPlaceStore;

		[Header("Tap + Drag + Drop")]
		public bool 			hasDoubleTapSupport;
		public bool 			isDoubleTap;
		public float			doubleTapDetectTime = 0.5f;
		/// <summary>
		/// Starts at negative infinity so that the first tap can never count as a double tap.
		/// </summary>
		public float			lastTapTime = Single.NegativeInfinity;

		/// <summary>
		/// The food currently at this spot. While it is being dragged from here it is also
		/// BMHoldObject.container.
		/// </summary>
		protected GameObject	container;
		protected GameObject	prepareContainer;

		private bool			canPickUp;
		private bool			canPutDown;

		/// <summary>
		/// True from the start of cooking until prepareValue reaches 1. OnMouseDown won't pick food
		/// up while it is set.
		/// </summary>
		private bool			prepare;
		/// <summary>
		/// 0 to 1 is cooking and 1 to 2 is burning. It returns to 0 after a successful drop from
		/// this store.
		/// </summary>
		protected float			prepareValue;
		private Color			transitionColor;

		private int				doneOrders;
		/// <summary>
		/// isWaiting decides whether PutOnCustomer accepts food. money collects the prices of
		/// served orders. moneyID is the slot in BMCustomerManager.emptyPlace that is freed when
		/// the money is collected.
		/// </summary>
		private bool			isWaiting;
		private float			money;
		private int				moneyID;
		/// <summary>
		/// Set when food returns to this spot after a drop fails. FixedUpdate then animates it back
		/// instead of snapping it into place.
		/// </summary>
		private bool			backMove;

		/// <summary>
		/// Destroys any food and preview held here and zeroes the cooking, order and money
		/// counters.
		/// </summary>
		public void Reset()
		{
			Destroy(container);
			Destroy(prepareContainer);
			prepareValue	= 0.0f;
			doneOrders		= 0;
			isWaiting		= false;
			money			= 0.0f;
			moneyID			= 0;
		}

		/// <summary>
		/// Assigns pick-up and put-down rights by type. A type not listed here keeps both at their
		/// default, false.
		/// </summary>
		public virtual void Start()
		{
			if (type == BMStoreType.Creator)
			{
				canPickUp = true;
				canPutDown = false;
				if (ingredient != null)
				{
					// Refreshes the price on the ingredient prefab so that items cloned from it
					// carry the current price.
					ingredient.GetComponent<BMFoodContainer>().UpdatePrice();
				}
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
			prepareValue = 0.0f;
		}

		public virtual void FixedUpdate()
		{
			// While the game is paused, the sounds are paused and the whole update is skipped,
			// which freezes cooking, burning and return animations.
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
				if (prepareSound != null)
				{
					prepareSound.UnPause();
				}
				if (prepareEndSound != null && prepareEndSound.isPlaying)
				{
					prepareEndSound.UnPause();
				}
			}

			// Animates food sliding back here. Each axis lerps with t = fixedDeltaTime × distance
			// × 15, so far-off food moves faster. For example, 2 units at a 0.02 s step gives t =
			// 0.6. The 0.01 floor keeps t from falling to zero close to the target.
			if (container != null && backMove)
			{
				Vector3 temp1 = container.transform.position;
				Vector3 temp2 = transform.position;

				if (temp1.x != temp2.x || temp1.y != temp2.y || temp1.z != temp2.z)
				{
					Vector3 delta = temp2 - temp1;
					delta.x = Mathf.Abs(delta.x); delta.x = delta.x < 0.01f ? 0.01f : delta.x;
					delta.y = Mathf.Abs(delta.y); delta.y = delta.y < 0.01f ? 0.01f : delta.y;
					delta.z = Mathf.Abs(delta.z); delta.z = delta.z < 0.01f ? 0.01f : delta.z;

					float speed = 15.0f;
					temp1.x = BMApplicationData.Lerp(temp1.x, temp2.x, Time.fixedDeltaTime * delta.x * speed);
					temp1.y = BMApplicationData.Lerp(temp1.y, temp2.y, Time.fixedDeltaTime * delta.y * speed);
					temp1.z = BMApplicationData.Lerp(temp1.z, temp2.z, Time.fixedDeltaTime * delta.z * speed);

					container.transform.position = temp1;
				}
				else
				{
					// Once the food has arrived, its sorting order and scale are restored, since
					// the drag or the hover enlargement may have changed them.
					backMove = false;
					container.GetComponent<SpriteRenderer>().sortingOrder = layer;
				
					float temp = container.GetComponent<BMFoodContainer>().GetScale() * scale;
					container.transform.localScale = new Vector3(temp, temp, 1.0f);
				}
			}
		
			// A visible creator always shows a ready item. It is respawned whenever the spot is
			// empty and stock remains.
			if (type == BMStoreType.Creator)
			{
				if (visible && container == null && ingredient != null)
				{
					if (infinite || counter > 0)
					{
						SetContainer(Instantiate(ingredient));
					}
				}
			}
		
			if (container != null)
			{
				if (prepareSpeed > 0.0f && prepareValue < 1.0f && !BMGameplayManager.endLevel)
				{
					// The loop sound starts only early in the cook (prepareValue ≤ 0.2), so it
					// doesn't restart near the end.
					if (prepareValue <= 0.2f && prepareSound != null && !prepareSound.isPlaying)
					{
						prepareSound.Play();
					}
					prepareValue += Time.fixedDeltaTime * prepareSpeed;
					prepare = true;

					if (transition)
					{
						// The preview of the next state is built only once per cook. After that,
						// its alpha follows prepareValue (capped at 1), so it fades in over the
						// current food.
						if (prepareContainer == null)
						{
							BMFoodContainer temp = container.GetComponent<BMFoodContainer>();
							GameObject object123 = menuCard.FindDishState(temp, temp.state + 1);
							if (object123 != null)
							{
								prepareContainer = object123;
								prepareContainer.transform.position = transform.position;
								prepareContainer.GetComponent<SpriteRenderer>().sortingOrder = layer + 1;
								transitionColor = prepareContainer.GetComponent<SpriteRenderer>().color;
							
								float temp_scale = prepareContainer.GetComponent<BMFoodContainer>().GetScale() * scale;
								prepareContainer.transform.localScale = new Vector3(temp_scale, temp_scale, 1.0f);
								prepareContainer.transform.rotation = container.transform.rotation;
							}
						}

						transitionColor.a = prepareValue > 1 ? 1 : prepareValue;
						if (prepareContainer != null)
						{
							prepareContainer.GetComponent<SpriteRenderer>().color = transitionColor;
						}
					}

					// Cooking finishes here. The value is clamped to 1, the sounds switch, the
					// preview is removed and the state is increased. If the menu card has no dish
					// for the new state, the old object stays with the higher state.
					if (prepareValue >= 1.0f)
					{
						prepareValue = 1.0f;

						if (prepareSound != null)
						{
							prepareSound.Stop();
						}

						if (prepareEndSound != null)
						{
							prepareEndSound.Play();
						}

						if (prepareContainer != null)
						{
							Destroy(prepareContainer);
							prepareContainer = null;
						}

						BMFoodContainer temp = container.GetComponent<BMFoodContainer>();
						temp.state++;

						GameObject object123 = menuCard.FindDish(temp);
						if (object123 != null)
						{
							Destroy(container);
							SetContainer(object123);
						}

						prepare = false;
						if (autoPutOnDestPlace)
						{
							AutoPutOnDestPlace();
						}
					}
				}

				// In the tutorial, the bake step advances once this oven is the target and the
				// food is cooked. The give-pizza step forces the origin's food to count as cooked.
				if (BMTutorial.isTutorial)
				{
					if (BMTutorial.tutorialID == BMTutorial.tutorialBakePizza && BMTutorial.destination.Equals(this) && prepareValue >= 1.0f)
					{
						BMTutorial.GetInstance ().ClearTutorial ();
						BMTutorial.GetInstance ().StartTutorial_CreatePizza ();
					}
					else if (BMTutorial.tutorialID == BMTutorial.tutorialGivePizza && BMTutorial.origin.Equals(this))
					{
						prepareValue = 1.0f;
					}
				}

				// Burning runs only while the cooked food is still here and not being dragged. At
				// 2, the state goes up one more time and the burnt dish replaces the food.
				if (burnSpeed > 0.0f && prepareValue >= 1.0f && prepareValue < 2.0f && container != BMHoldObject.container && !BMGameplayManager.endLevel)
				{
					prepareValue += Time.fixedDeltaTime * burnSpeed;

					if (prepareValue >= 2.0f)
					{
						BMFoodContainer temp = container.GetComponent<BMFoodContainer>();
						temp.state++;
					
						GameObject object123 = menuCard.FindDish(temp);
						if (object123 != null)
						{
							Destroy(container);
							SetContainer(object123);
						}
					}
				}
			}
		}

		/// <summary>
		/// Keeps the held food under the pointer. The depth passed in equals the camera's distance
		/// to the z = 0 plane.
		/// </summary>
		private void OnMouseDrag() 
		{
			if (BMHoldObject.container != null)
			{
				BMHoldObject.container.transform.position = Camera.main.ScreenToWorldPoint(
					new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
			}
		}

		public void OnMouseDown() 
		{
			if (BMGameplayManager.pause)
			{
				return;
			}

			// The tutorial ignores clicks during intro steps and clicks on any store other than
			// the step's origin.
			if (BMTutorial.isTutorial)
			{
				if (BMTutorial.tutorialID == BMTutorial.tutorialWelcome || BMTutorial.tutorialID == BMTutorial.tutorial_UsingDeepFryier_Intro)
				{
					return;
				}

				if (BMTutorial.origin != null && !BMTutorial.origin.Equals(this))
				{
					return;
				}

				if (BMTutorial.tutorialID == BMTutorial.tutorialTakeMoney && BMTutorial.origin.Equals(this))
				{
					BMTutorial.GetInstance().ClearTutorial();
					BMTutorial.GetInstance().StartTutorial_GiveJuice();
				}
			}

			// A tap counts as a double tap if it comes within doubleTapDetectTime of the previous
			// one. For example, with a previous tap at 3.0 s and a window of 0.5 s, a tap at 3.4 s
			// is a double tap and one at 3.6 s is not. On a double tap a creator sends its item
			// straight to a destination. Other types reset the timer and go on as for a single
			// tap.
			if(hasDoubleTapSupport)
			{
				float doubleTapTime = lastTapTime + doubleTapDetectTime;
				lastTapTime = Time.time;
				isDoubleTap = doubleTapTime  > Time.time;
				
				if(isDoubleTap == true)
				{   
					if (type == BMStoreType.Creator)
					{
						AutoPutOnDestPlace();
						return;
					}
					else
					{
						isDoubleTap = false;
						lastTapTime = Single.NegativeInfinity;
					}
				}
			}
			
			// Clicking a money spot collects it, even when active or canPickUp are false. The
			// customer slot is freed, the coin is destroyed and the money is added.
			if (type == BMStoreType.Money && container != null)
			{
				BMCustomerManager.emptyPlace[moneyID] = true;
				Destroy(container);
				container = null;

				BMGameplayManager.AddMoney(money);
				return;
			}

			// Food can be picked up only when nothing else is held and nothing is cooking here.
			if (active && canPickUp && BMHoldObject.origin == null && !prepare && !BMGameplayManager.endLevel) 
			{
				bool autoPut = true;
				if (hasDoubleTapSupport && !isDoubleTap)
				{
					autoPut = false;
				}
				
				// With autoPut, a store that lists destinations returns here even when none is
				// free, so it never starts a manual drag. Without double-tap support, autoPut is
				// always true.
				if (autoPut && (PutOnDestPlace() || destPlaceStore.Length > 0))
				{
					return;
				}
				
				Vector3 position = Camera.main.ScreenToWorldPoint(
					new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));

				// A creator hands over its displayed item, or else spawns a new one at the
				// pointer. A plate hands over its food.
				if (type == BMStoreType.Creator)
				{
					if (infinite || counter > 0)
					{
						if (hideOnTouch)
						{
							gameObject.GetComponent<SpriteRenderer>().enabled = false;
						}
						
						if (container != null)
						{
							BMHoldObject.SetContainer(gameObject, container);
						}
						else
						{
							BMHoldObject.SetContainer(gameObject, Instantiate(ingredient, position, Quaternion.identity));
						}
					}
				}
				else if (type == BMStoreType.Plate && container != null)
				{
					BMHoldObject.SetContainer(gameObject, container);
				}
			}
		}

		/// <summary>
		/// Hover feedback during a drag. It first resets the scale of the previous destination's
		/// food, then marks this store as the destination. Non-customers enlarge their food by 5%.
		/// A waiting customer highlights the first order that matches the held food.
		/// </summary>
		private void OnMouseOver()
		{
			if (active && canPutDown && BMHoldObject.container != null)
			{
				if (BMHoldObject.destination != null)
				{
					BMPlaceStore destinationScript = BMHoldObject.destination.GetComponent<BMPlaceStore>();
					if (destinationScript != null)
					{
						GameObject temp = destinationScript.GetContainer();
						if (temp != null)
						{
							float temp2 = temp.GetComponent<BMFoodContainer>().GetScale() * destinationScript.scale;

							temp.transform.localScale = new Vector3(temp2, temp2, 1.0f);
						}
					}
				}

				BMHoldObject.SetDestination(gameObject);
				BMPlaceStore destinationScript2 = BMHoldObject.destination.GetComponent<BMPlaceStore>();

				if (destinationScript2.type != BMStoreType.Customer)
				{
					if (destinationScript2 != null)
					{
						GameObject temp = destinationScript2.GetContainer();
						if (temp != null)
						{
							float temp2 = temp.GetComponent<BMFoodContainer>().GetScale() * destinationScript2.scale * 1.05f;
							
							temp.transform.localScale = new Vector3(temp2, temp2, 1.0f);
						}
					}
				}
				else
				{
					BMFoodContainer temp = BMHoldObject.container.GetComponent<BMFoodContainer>();
					int counter = destinationScript2.orders.Length;
					
					if (destinationScript2.isWaiting)
					{
						for (int i = 0; i < counter; i++)
						{
							if (destinationScript2.orders[i] != null && temp.CompareIngredients((destinationScript2.orders[i]).GetComponent<BMFoodContainer>()))
							{
								destinationScript2.gameObject.GetComponent<BMCustomer>().HighlightOrder(i);
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Settles a drop. Unity delivers OnMouseUp to the collider where the press began, so it
		/// runs on the origin store. PutOnDestPlace also calls it directly after loading
		/// BMHoldObject.
		/// </summary>
		public void OnMouseUp()
		{	
			if (BMTutorial.isTutorial)
			{
				BMPlaceStore destination = null;
				BMPlaceStore source = null;
				
				if (BMHoldObject.origin != null)
				{
					source = BMHoldObject.origin.GetComponent<BMPlaceStore>();
				}
				
				if (BMHoldObject.destination != null)
				{
					destination = BMHoldObject.destination.GetComponent<BMPlaceStore>();
				}

				// In the tutorial, a drop anywhere other than the step's destination is cancelled
				// by clearing the destination, so the food goes back.
				if (BMTutorial.destination != null && !BMTutorial.destination.Equals(destination))
				{
					BMHoldObject.destination = null;
				}

				// Each tutorial step moves on only when both the origin and the destination match
				// the step's targets.
				if (BMTutorial.tutorialID == BMTutorial.tutorialCreatePizza)
				{
					if (BMTutorial.destination.Equals(destination) && BMTutorial.origin.Equals(source))
					{
						BMTutorial.GetInstance().ClearTutorial();
						BMTutorial.GetInstance().StartTutorial_GivePizza();
					}
				}
				else if (BMTutorial.tutorialID == BMTutorial.tutorialBakePizza)
				{
					if (BMTutorial.destination.Equals(destination) && BMTutorial.origin.Equals(source))
					{
						BMTutorial.GetInstance().bakePizza.SetActive(false);
						BMTutorial.GetInstance().loadingWheel.SetActive(true);
					}
				}
				else if (BMTutorial.tutorialID == BMTutorial.tutorialGivePizza)
				{
					if (BMTutorial.destination.Equals(destination) && BMTutorial.origin.Equals(source))
					{
						BMTutorial.GetInstance().ClearTutorial();
						BMTutorial.GetInstance().StartTutorial_TakeMoney();
					}
				}
				else if (BMTutorial.tutorialID == BMTutorial.tutorialGiveJuice)
				{
					if (BMTutorial.destination.Equals(destination) && BMTutorial.origin.Equals(source))
					{
						BMTutorial.GetInstance().ClearTutorial();
						BMTutorial.GetInstance().StartTutorial_Completed();
					}
				}
				else if (BMTutorial.tutorialID == BMTutorial.tutorial_UsingDeepFryier_MoveRawFriesToDeepFryier) 
				{
					if (BMTutorial.destination.Equals(destination) && BMTutorial.origin.Equals(source))
					{
						BMTutorial.GetInstance().ClearTutorial();
						BMTutorial.GetInstance().StartTutorial_UsingDeepFryier_WaitForFries();
					}
				}
				else if (BMTutorial.tutorialID == BMTutorial.tutorial_UsingDeepFryier_MoveReadyFriesToClient) 
				{
					if (BMTutorial.destination.Equals(destination) && BMTutorial.origin.Equals(source))
					{
						BMTutorial.GetInstance().ClearTutorial();
						BMTutorial.GetInstance().StartTutorial_UsingDeepFryier_Finish();
					}
				}
			}
		
			if (BMHoldObject.origin != null && BMHoldObject.origin.GetComponent<BMPlaceStore>().hideOnTouch)
			{
				BMHoldObject.origin.GetComponent<SpriteRenderer>().enabled = true;
			}			
			
			// Handles a drop onto a different store. Dropping back on the origin falls through to
			// the return branch below.
			if (BMHoldObject.destination != null && BMHoldObject.container != null && BMHoldObject.origin.GetInstanceID() != BMHoldObject.destination.GetInstanceID())
			{
				BMPlaceStore destination = BMHoldObject.destination.GetComponent<BMPlaceStore>();
				BMPlaceStore source = BMHoldObject.origin.GetComponent<BMPlaceStore>();
					
				bool putOnDest = false;

				// Trash subtracts the item's price from the player's money and uses up one unit of
				// finite stock.
				if (destination.type == BMStoreType.Trash)
				{
					if (source.type == BMStoreType.Creator && !source.infinite)
					{
						source.counter--;
					}

					if (BMHoldObject.container != null)
					{
						BMGameplayManager.AddMoney(-BMHoldObject.container.GetComponent<BMFoodContainer>().price);
					}
					source.container = null;
					Destroy(BMHoldObject.container);
					putOnDest = true;
				}
				else if (destination.type == BMStoreType.Money)
				{
					if (source.type == BMStoreType.Creator)
					{
						if (source.visible)
						{
							source.SetContainer(BMHoldObject.container);
						}
						else
						{
							Destroy(BMHoldObject.container);
							source.container = null;
						}
					}
					else if (source.type == BMStoreType.Plate)
					{
						source.SetContainer(BMHoldObject.container);
					}
				}
				else if (destination.type == BMStoreType.Plate)
				{
					// The food is moved onto the plate first, so a rejected item slides back from
					// the plate through the back-move animation.
					BMHoldObject.container.transform.position = destination.transform.position;

					if (PutOnPlate())
					{
						if (source.type == BMStoreType.Creator && !source.infinite)
						{
							source.counter--;
						}
						source.container = null;
						putOnDest = true;
					}
					else if (source.type == BMStoreType.Creator)
					{
						if (source.visible)
						{
							source.SetContainer(BMHoldObject.container);
						}
						else
						{
							Destroy(BMHoldObject.container);
							source.container = null;
						}
					}
					else if (source.type == BMStoreType.Plate)
					{
						source.SetContainer(BMHoldObject.container);
					}
				}
				else if (destination.type == BMStoreType.Customer)
				{
					// A served item is destroyed. If no order matches, it returns to a plate or a
					// visible creator, or else is destroyed.
					if (PutOnCustomer())
					{
						if (source.type == BMStoreType.Creator && !source.infinite)
						{
							source.counter--;
						}
						
						Destroy(BMHoldObject.container);
						destination.container = null;
						putOnDest = true;
					}
					else if(source.type == BMStoreType.Plate || (source.type == BMStoreType.Creator && source.visible))
					{
						source.SetContainer(BMHoldObject.container);
					}
					else
					{
						Destroy(BMHoldObject.container);
					}
				}
				
				// After a successful drop, the source's sound plays, or the destination's if the
				// source has none. The source's prepareValue is reset so the next item starts
				// uncooked.
				if (putOnDest)
				{
					if (source.putComponentSound != null)
					{
						source.putComponentSound.Play();
					}
					else if (destination.putComponentSound != null)
					{
						destination.putComponentSound.Play();
					}
					
					source.prepareValue = 0.0f;
				}
			}
			else if (BMHoldObject.container != null)
			{
				BMPlaceStore source = BMHoldObject.origin.GetComponent<BMPlaceStore>();
				
				if (source.type == BMStoreType.Plate)
				{
					source.SetContainer(BMHoldObject.container);
				}
				else if (source.type == BMStoreType.Creator && source.visible)
				{
					source.SetContainer(BMHoldObject.container);
				}
				else
				{
					Destroy(BMHoldObject.container);
				}
			}
			// Runs after every release so that the next OnMouseDown sees no origin.
			BMHoldObject.Clear();
		}

		/// <summary>
		/// New food is placed at once with this spot's layer and scale. Food that is still the held
		/// object is instead handed to the back-move animation. Each recursive call adds one state.
		/// For example, with state 2 and food at 0, the food goes to 1 and then 2, as long as
		/// FindDish keeps returning dishes.
		/// </summary>
		public virtual void SetContainer(GameObject temp)
		{
			if (BMHoldObject.container != temp)
			{
				container = temp;
				container.transform.position = transform.position;
				container.GetComponent<SpriteRenderer>().sortingOrder = layer;

				float temp_scale = container.GetComponent<BMFoodContainer>().GetScale() * scale;
				container.transform.localScale = new Vector3(temp_scale, temp_scale, 1.0f);
			}
			else
			{
				container = temp;
				backMove = true;
			}

			BMFoodContainer _food = container.GetComponent<BMFoodContainer>();
			if (state > 0 && _food.state != state)
			{
				_food.state++;
				
				GameObject object123 = menuCard.FindDish(_food);
				if (object123 != null)
				{
					Destroy(container);
					SetContainer(object123);
				}
			}
		}

		/// <summary>
		/// Imitates a drag to the first destination that is active and empty. It loads BMHoldObject
		/// from this store and runs the normal drop logic through OnMouseUp.
		/// </summary>
		public bool PutOnDestPlace()
		{
			int counter = destPlaceStore.Length;
			for (int i = 0; i < counter; i++)
			{
				if (destPlaceStore[i] != null && destPlaceStore[i].activeSelf)
				{
					BMPlaceStore temp = destPlaceStore[i].GetComponent<BMPlaceStore>();
					if (temp.active && temp.container == null)
					{
						if (type == BMStoreType.Creator)
						{
							if (infinite || this.counter > 0)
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
						}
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
		/// Does the same as PutOnDestPlace but saves BMHoldObject first and restores it afterwards,
		/// so a drag in progress elsewhere survives cooking that finishes or a double tap.
		/// </summary>
		public bool AutoPutOnDestPlace()
		{
			GameObject originalContainer = BMHoldObject.container;
			GameObject originalDestination = BMHoldObject.destination;
			GameObject originalOrigin = BMHoldObject.origin;
			
			int counter = destPlaceStore.Length;
			for (int i = 0; i < counter; i++)
			{
				if (destPlaceStore[i] != null && destPlaceStore[i].activeSelf)
				{
					BMPlaceStore temp = destPlaceStore[i].GetComponent<BMPlaceStore>();
					if (temp.active && temp.container == null)
					{
						if (type == BMStoreType.Creator)
						{
							if (infinite || this.counter > 0)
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
						}
						else if (type == BMStoreType.Plate && container != null)
						{
							BMHoldObject.SetContainer(gameObject, container);
						}
						
						BMHoldObject.destination = destPlaceStore[i];
						OnMouseUp();
						
						BMHoldObject.container = originalContainer;
						BMHoldObject.destination = originalDestination;
						BMHoldObject.origin = originalOrigin;

						if (BMTutorial.isTutorial) 
						{
							if (BMTutorial.tutorialID == BMTutorial.tutorial_UsingDeepFryier_WaitForFries) 
							{
								BMTutorial.GetInstance().ClearTutorial();
								BMTutorial.GetInstance().StartTutorial_UsingDeepFryier_MoveReadyFriesToClient();
							}
						}
						
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Accepts food only from a waiting customer and only into the first order slot that
		/// matches. The price goes into the customer's money and doneOrders goes up.
		/// </summary>
		public bool PutOnCustomer()
		{
			BMPlaceStore script = BMHoldObject.destination.GetComponent<BMPlaceStore>();
			BMFoodContainer temp = BMHoldObject.container.GetComponent<BMFoodContainer>();

			if (!script.isWaiting)
			{
				return false;
			}

			int counter = script.orders.Length;
			for (int i = 0; i < counter; i++)
			{
				if (script.orders[i] != null && temp.CompareIngredients(script.orders[i].GetComponent<BMFoodContainer>()))
				{
					script.money += temp.price;

					script.orders[i] = null;
					script.doneOrders++;

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// True if the held food matches any ignored entry with the state included. PutOnPlate then
		/// rejects the food.
		/// </summary>
		private bool CheckIfIgnored(BMPlaceStore destination)
		{
			if (destination.IgnoredObjectsWithState != null)
			{
				// if state and type equals -> we can't put food on plate
				foreach (GameObject ignoreFood in destination.IgnoredObjectsWithState)
				{
					BMFoodContainer temp = ignoreFood.GetComponent<BMFoodContainer>();
					if (BMHoldObject.container.GetComponent<BMFoodContainer>().CompareIngredients(temp, true))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// On an empty plate, the state must match requiredState first, and then the type is
		/// checked exactly (onlyRequired) or loosely. On an occupied plate, the two ingredient
		/// lists are joined and the menu card is asked for a dish.
		/// </summary>
		public bool PutOnPlate()
		{	
			BMPlaceStore destination = BMHoldObject.destination.GetComponent<BMPlaceStore>();

			if(CheckIfIgnored(destination))
			{
				return false;
			}
	
			if (destination.container == null)
			{
				if (destination.requiredType.Length == 0)
				{
					destination.SetContainer(BMHoldObject.container);
					return true;
				}

				BMFoodContainer temp = BMHoldObject.container.GetComponent<BMFoodContainer>();
				bool compareState = false;
				// Stays true only when requiredState is empty. In that case the type comparison
				// also checks the state. A matched required state switches that check off.
				bool thisState = true;

				// Check if state is ok
				for(int i = 0; i < destination.requiredState.Length; i++)
				{
					if (temp.state == destination.requiredState[i]) 
					{
						compareState = true;
						thisState = false;
						break;
					}
				}

				if (destination.requiredState.Length == 0) compareState = true;

				if (compareState)
				{
					int temp_counter = destination.requiredType.Length;
					for (int i = 0; i < temp_counter; i++)
					{
						BMFoodContainer temp2 = destination.requiredType[i].GetComponent<BMFoodContainer>();
						if (destination.onlyRequired)
						{
							if (temp2.CompareIngredients(temp, thisState))
							{
								destination.SetContainer(BMHoldObject.container);
								return true;
							}
						}
						else if (temp2.CompareSimilarIngredients(temp, thisState))
						{
							destination.SetContainer(BMHoldObject.container);
							return true;
						}
					}
				}
			}
			else if (destination.requiredType.Length == 0 || (destination.requiredType.Length != 0 && !(destination.onlyRequired)))
			{
				BMFoodContainer temp1 = destination.container.GetComponent<BMFoodContainer>();
				BMFoodContainer temp2 = BMHoldObject.container.GetComponent<BMFoodContainer>();

				// Plate ingredients come first, then the held ones. For example, 2 plus 1 gives
				// size 3, and index 2 takes held[2 − 2] = held[0].
				int size = temp1.ingredients.Length + temp2.ingredients.Length;
				GameObject temp = new GameObject();
				BMFoodContainer temp3 = temp.AddComponent<BMFoodContainer>();
				temp3.ingredients = new BMIngredient[size];

				for (int i = 0; i < size; i++)
				{
					if (i < temp1.ingredients.Length)
					{
						temp3.ingredients[i] = temp1.ingredients[i];
					}
					else
					{
						int temp1_size = temp1.ingredients.Length;
						temp3.ingredients[i] = temp2.ingredients[i - temp1_size];
					}
				}

				GameObject object123 = destination.menuCard.FindDish(temp3);
				// The temporary object exists only for the FindDish lookup. If a dish is found, it
				// replaces both the plate food and the held food.
				Destroy(temp);

				if (object123 != null)
				{
					Destroy(destination.container);
					Destroy(BMHoldObject.container);
					destination.SetContainer(object123);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Customers switch this on and off. PutOnCustomer and the hover highlight do nothing while
		/// it is false.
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
		/// Counts orders served at this spot since Start or Reset.
		/// </summary>
		public int GetDoneOrders()
		{
			return doneOrders;
		}
	}
}
