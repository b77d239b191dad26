/*
 * Implements one drop spot in the kitchen, and its type decides how it behaves. A Creator hands
 * out copies of an ingredient prefab. A Plate holds and combines food. Trash discards food at a
 * cost, a Customer takes matching orders, and a Money spot is clicked to collect earnings.
 * Dragging runs through the shared static PMHoldObject: OnMouseDown fills its origin and
 * container, OnMouseOver keeps updating its destination, and OnMouseUp resolves the drop and
 * clears it. Each FixedUpdate raises prepareValue from 0 to 1 (cooking) and then toward 2
 * (burning), swapping in the menu card's next-state dish at each threshold.
 */
using UnityEngine;

namespace GalleNo.PizzaManager
{
	[RequireComponent (typeof (BoxCollider2D))]
	public class PMPlaceStore : MonoBehaviour
	{
		/// <summary>
		/// Chooses which branches of Start, OnMouseDown and OnMouseUp apply; Start derives the
		/// pick-up and put-down permissions from it.
		/// </summary>
		public PMStoreType type;

		[Header("Creator")]
		public bool visible;
		/// <summary>
		/// When set, this object's own sprite is hidden while its item is dragged and is shown
		/// again in OnMouseUp.
		/// </summary>
		public bool hideOnTouch;
		/// <summary>
		/// When false, counter drops by one on each successful drop onto a plate, customer or
		/// trash, and spawning or picking up stops at zero.
		/// </summary>
		public bool infinite = true;//Infinite storage
		public int counter;
		public GameObject ingredient;

		[Header("Plate")]
		public bool onlyRequired;
		/// <summary>
		/// An empty array lets any food onto this plate while it is empty.
		/// </summary>
		public GameObject[] requiredType;
		/// <summary>
		/// An empty array skips the state check in PutOnPlate.
		/// </summary>
		public int[] requiredState;
		/// <summary>
		/// Used to find the dish for a food's next state, or for a combined ingredient list; it is
		/// dereferenced whenever cooking, burning, a state change or stacking happens here.
		/// </summary>
		public PMMenuCard menuCard;

		[Header("Customer")]
		public GameObject[] orders;//Food that should be ordered

		public int layer;

		/// <summary>
		/// When above zero, SetContainer steps placed food forward one state at a time until it
		/// equals this value.
		/// </summary>
		public int state;
		/// <summary>
		/// Progress per second added to prepareValue; 0.5 takes food from 0 to 1 in two seconds.
		/// </summary>
		public float prepareSpeed;
		/// <summary>
		/// After cooking, prepareValue climbs from 1 to 2 at this rate, and at 2 the dish advances
		/// one more state.
		/// </summary>
		public float burnSpeed;//0 - not burn
		/// <summary>
		/// Fades the next-state dish in over the current one, using prepareValue as its alpha.
		/// </summary>
		public bool transition;
		public AudioSource prepareSound;
		public AudioSource prepareEndSound;

		public AudioSource putComponentSound;//Sound come when put component in this place

		/// <summary>
		/// After cooking completes, the finished item is sent straight to the first free
		/// destPlaceStore entry.
		/// </summary>
		public bool autoPutOnDestPlace;
		/// <summary>
		/// When non-empty, a click never starts a manual drag; the item is either auto-dropped on a
		/// free entry or stays put.
		/// </summary>
		public GameObject[] destPlaceStore;

		//Settings
		[Header("Settings")]
		public bool active = true;
		/// <summary>
		/// Forwards a click to the first linked spot that can be picked up when this spot cannot.
		/// </summary>
		public bool searchMouseDown;
		/// <summary>
		/// Redirects a drop to the first active, empty linked spot while this spot is occupied.
		/// </summary>
		public bool searchMouseUp;
		public PMPlaceStore[] searchInPlaceStore;
		/// <summary>
		/// Multiplied with the food's own GetScale whenever an item sits here.
		/// </summary>
		public float scale = 1.0f;

		/// <summary>
		/// The food object placed here. While it is dragged it is also PMHoldObject.container,
		/// which the burn check and SetContainer compare against.
		/// </summary>
		protected GameObject container;
		/// <summary>
		/// The fading next-state preview; it is destroyed when cooking completes.
		/// </summary>
		protected GameObject prepareContainer;
		private bool canPickUp;
		private bool canPutDown;
		/// <summary>
		/// True while cooking is in progress; it blocks pick-up, both directly and through
		/// searchInPlaceStore forwarding.
		/// </summary>
		private bool prepare;
		/// <summary>
		/// 0 to 1 is cooking and 1 to 2 is burning; it is reset to 0 on the origin after a
		/// successful drop.
		/// </summary>
		protected float prepareValue;
		private Color transitionColor;
		private int doneOrders;
		/// <summary>
		/// A Customer spot accepts or highlights orders only while this is set.
		/// </summary>
		private bool isWaiting;
		/// <summary>
		/// On a customer spot, PutOnCustomer adds each served price here; on a Money spot, this is
		/// the amount credited when it is clicked.
		/// </summary>
		private float money;
		/// <summary>
		/// Index into PMCustomerManager.emptyPlace that is marked free again when the money is
		/// collected.
		/// </summary>
		private int moneyID;
		/// <summary>
		/// Set when the dragged item is handed back, so FixedUpdate slides it home instead of
		/// snapping it.
		/// </summary>
		private bool backMove;
	
		/// <summary>
		/// Clears placed food, preview and counters for a fresh round; the permissions set in Start
		/// are kept.
		/// </summary>
		public virtual void Reset ()
		{
			Destroy (container);
			Destroy (prepareContainer);
			prepareValue = 0f;
			doneOrders = 0;
			isWaiting = false;
			money = 0f;
			moneyID = 0;
		}

		// Use this for initialization
		public virtual void Start ()
		{
			// Creator is pick-up only, Trash and Customer are drop only, and Plate and Money allow
			// both; any other type leaves both flags false.
			if (type == PMStoreType.Creator) {
				canPickUp = true;
				canPutDown = false;
				if (ingredient != null) {
					ingredient.GetComponent<PMFoodContainer> ().UpdatePrice ();
				}
			} else if (type == PMStoreType.Plate) {
				canPickUp = true;
				canPutDown = true;
			} else if (type == PMStoreType.Trash) {
				canPickUp = false;
				canPutDown = true;
			} else if (type == PMStoreType.Customer) {
				canPickUp = false;
				canPutDown = true;
			} else if (type == PMStoreType.Money) {
				canPickUp = true;
				canPutDown = true;
			}
			prepare = false;
			doneOrders = 0;
			prepareValue = 0f;
		}

		/// <summary>
		/// Runs in a fixed order each step: pause handling, easing a returned item home, Creator
		/// respawn, cooking, tutorial hooks, then burning.
		/// </summary>
		public virtual void FixedUpdate ()
		{
			// While paused, the sounds are paused and nothing else advances.
			if (PMGameplayManager.pause) {
				if (prepareSound != null && prepareSound.isPlaying) {
					prepareSound.Pause ();
				}
				if (prepareEndSound != null && prepareEndSound.isPlaying) {
					prepareEndSound.Pause ();
				}
				return;
			} else {
				if (prepareSound != null) {
					prepareSound.UnPause ();
				}
				if (prepareEndSound != null && prepareEndSound.isPlaying) {
					prepareEndSound.UnPause ();
				}
			}
			// Each axis passes t = fixedDeltaTime × remaining distance × 15 to
			// PMApplicationData.Lerp; a gap of 2 with a 0.02 s step gives t = 0.6. The 0.01 floor
			// keeps t from shrinking to nothing near the target.
			if (container != null && backMove) {
				Vector3 movePosition = container.transform.position;
				Vector3 finalPosition = transform.position;
				if (movePosition.x != finalPosition.x || movePosition.y != finalPosition.y || movePosition.z != finalPosition.z) {
					Vector3 finalTempPosition = finalPosition - movePosition;
					finalTempPosition.x = Mathf.Abs (finalTempPosition.x);
					finalTempPosition.x = finalTempPosition.x < 0.01f ? 0.01f : finalTempPosition.x;
					finalTempPosition.y = Mathf.Abs (finalTempPosition.y);
					finalTempPosition.y = finalTempPosition.y < 0.01f ? 0.01f : finalTempPosition.y;
					finalTempPosition.z = Mathf.Abs (finalTempPosition.z);
					finalTempPosition.z = finalTempPosition.z < 0.01f ? 0.01f : finalTempPosition.z;
					float speed = 15.0f;
					movePosition.x = PMApplicationData.Lerp (movePosition.x, finalPosition.x, Time.fixedDeltaTime * finalTempPosition.x * speed);
					movePosition.y = PMApplicationData.Lerp (movePosition.y, finalPosition.y, Time.fixedDeltaTime * finalTempPosition.y * speed);
					movePosition.z = PMApplicationData.Lerp (movePosition.z, finalPosition.z, Time.fixedDeltaTime * finalTempPosition.z * speed);
					container.transform.position = movePosition;
				} else {
					// Once all three axes match exactly, the item takes this spot's layer and
					// scale.
					backMove = false;
					container.GetComponent<SpriteRenderer> ().sortingOrder = layer;
					float scale = container.GetComponent<PMFoodContainer> ().GetScale () * this.scale;
					container.transform.localScale = new Vector3 (scale, scale, 1.0f);
				}
			}
			// A visible Creator keeps a copy of its ingredient on display and refills it only
			// while stock remains.
			if (type == PMStoreType.Creator && visible && container == null && ingredient != null) {
				if (infinite || counter > 0) {
					SetContainer (Instantiate (ingredient));
				}
			}
			if (container != null) {
				// Cooking advances only while food is present, prepareSpeed is positive, progress
				// is below 1 and the level is running; prepareSound is started only while progress
				// is at most 0.2.
				if (prepareSpeed > 0f && prepareValue < 1f && !PMGameplayManager.endLevel) {
					if (prepareValue <= 0.2f && prepareSound != null && !prepareSound.isPlaying) {
						prepareSound.Play ();
					}
					prepareValue += Time.fixedDeltaTime * prepareSpeed;
					prepare = true;
					if (transition) {
						// The state+1 preview is created once, layered just above the food and
						// given its rotation. Its alpha then tracks progress, so 0.4 shows it 40%
						// opaque.
						if (prepareContainer == null) {
							PMFoodContainer foodContainer = container.GetComponent<PMFoodContainer> ();
							GameObject prepareDish = menuCard.FindDishState (foodContainer, foodContainer.state + 1);
							if (prepareDish != null) {
								prepareContainer = prepareDish;
								prepareContainer.transform.position = transform.position;
								prepareContainer.GetComponent<SpriteRenderer> ().sortingOrder = layer + 1;
								transitionColor = prepareContainer.GetComponent<SpriteRenderer> ().color;
								float scale = prepareContainer.GetComponent<PMFoodContainer> ().GetScale () * this.scale;
								prepareContainer.transform.localScale = new Vector3 (scale, scale, 1.0f);
								prepareContainer.transform.rotation = container.transform.rotation;
							}
						}
						transitionColor.a = prepareValue > 1f ? 1f : prepareValue;
						if (prepareContainer != null) {
							prepareContainer.GetComponent<SpriteRenderer> ().color = transitionColor;
						}
					}
					// At 1 the food's state is incremented even if the menu card has no dish for
					// it; a found dish replaces the object. Clearing prepare makes it pickable
					// again.
					if (prepareValue >= 1f) {
						prepareValue = 1f;
						if (prepareSound != null) {
							prepareSound.Stop ();
						}
						if (prepareEndSound != null) {
							prepareEndSound.Play ();
						}
						if (prepareContainer != null) {
							Destroy (prepareContainer);
							prepareContainer = null;
						}
						PMFoodContainer foodContainer = container.GetComponent<PMFoodContainer> ();
						foodContainer.state += 1;
						GameObject prepareDish = menuCard.FindDish (foodContainer);
						if (prepareDish != null) {
							Destroy (container);
							SetContainer (prepareDish);
						}
						prepare = false;
						if (autoPutOnDestPlace) {
							PutOnDestPlace ();
						}
					}
				}
				// Finishing the bake on the tutorial's destination starts the give-pizza step.
				// During that step the origin's progress is pinned back to 1 on every step, so the
				// burn below never reaches 2.
				if (PMTutorial.isTutorial) {
					if (PMTutorial.tutorialID == PMTutorial.tutorialBakePizza && PMTutorial.destination.Equals (this) && prepareValue >= 1f) {
						PMTutorial.GetInstance ().ClearTutorial ();
						PMTutorial.GetInstance ().StartTutorial_GivePizza ();
					} else if (PMTutorial.tutorialID == PMTutorial.tutorialGivePizza && PMTutorial.origin.Equals (this)) {
						prepareValue = 1f;
					}
				}
				// Burning runs only between 1 and 2 and pauses while the item is being dragged.
				// Reaching 2 advances the state once more; burnSpeed 0.25 burns in four seconds.
				if (burnSpeed > 0f && prepareValue >= 1f && prepareValue < 2f && container != PMHoldObject.container && !PMGameplayManager.endLevel) {
					prepareValue += Time.fixedDeltaTime * burnSpeed;
					if (prepareValue >= 2f) {
						PMFoodContainer foodContainer = container.GetComponent<PMFoodContainer> ();
						foodContainer.state += 1;
						GameObject prepareDish = menuCard.FindDish (foodContainer);
						if (prepareDish != null) {
							Destroy (container);
							SetContainer (prepareDish);
						}
					}
				}
			}
		}

		/// <summary>
		/// Keeps the held item under the pointer; the z argument is the camera's distance to the z
		/// = 0 plane.
		/// </summary>
		void OnMouseDrag ()
		{
			if (PMHoldObject.container != null) {
				PMHoldObject.container.transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
			}
		}

		/// <summary>
		/// Starts a drag, an automatic drop or a money collection; it is also invoked on other
		/// spots through searchInPlaceStore forwarding.
		/// </summary>
		public void OnMouseDown ()
		{
			if (PMGameplayManager.pause) {
				return;
			}
			// In the tutorial, clicks are ignored on the welcome step and on any spot other than
			// the tutorial's origin.
			if (PMTutorial.isTutorial) {
				if (PMTutorial.tutorialID == PMTutorial.tutorialWelcome) {
					return;
				}
				if (PMTutorial.origin != null && !PMTutorial.origin.Equals (this)) {
					return;
				}
				if (PMTutorial.tutorialID == PMTutorial.tutorialTakeMoney && PMTutorial.origin.Equals (this)) {
					PMTutorial.GetInstance ().ClearTutorial ();
					PMTutorial.GetInstance ().StartTutorial_GiveJuice ();
				}
			}
			// moneyID names the PMCustomerManager slot that becomes free again.
			if (type == PMStoreType.Money && container != null) {//If click on money, take that and clear
				PMCustomerManager.emptyPlace [moneyID] = true;
				Destroy (container);
				container = null;
				PMGameplayManager.AddMoney (money);
			} else {
				// Pick-up needs an active spot, no drag in progress, no cooking and a running
				// level. A successful auto-drop ends the click, and a spot with destinations never
				// starts a manual drag.
				if (active && canPickUp && PMHoldObject.origin == null && !prepare && !PMGameplayManager.endLevel) {
					if (PutOnDestPlace ()) {
						return;
					}
					if (destPlaceStore.Length > 0) {
						return;
					}
					//Pick up
					Vector3 mousePosition = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
					// A Creator hands over its displayed copy, or a new instance at the pointer;
					// stock is only decremented later, on a successful drop.
					if (type == PMStoreType.Creator) {
						if (infinite || counter > 0) {
							if (hideOnTouch) {
								gameObject.GetComponent<SpriteRenderer> ().enabled = false;
							}
							if (container != null) {
								PMHoldObject.SetContainer (gameObject, container);
							} else {
								PMHoldObject.SetContainer (gameObject, Instantiate (ingredient, mousePosition, Quaternion.identity));
							}
						}
					} else {
						if (type == PMStoreType.Plate) {
							if (container != null) {
								PMHoldObject.SetContainer (gameObject, container);
							}
						}
					}
				} else if (searchMouseDown && searchInPlaceStore.Length > 0 && PMHoldObject.origin == null && !PMGameplayManager.endLevel) {
					// The click goes to the first linked spot that could be picked up, which then
					// runs its own checks.
					for (int i = 0; i < searchInPlaceStore.Length; i++) {
						PMPlaceStore placeStore = searchInPlaceStore [i];
						if (placeStore.active && placeStore.canPickUp && !placeStore.prepare) {
							placeStore.OnMouseDown ();
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// While something is held over a spot that accepts drops, it becomes the destination. The
		/// previous destination's item returns to normal scale and the new one's is enlarged by 5%;
		/// for a customer, the matching order is highlighted instead.
		/// </summary>
		void OnMouseOver ()
		{
			if (active && canPutDown && PMHoldObject.container != null) {
				if (PMHoldObject.destination != null) {
					PMPlaceStore placeStore = PMHoldObject.destination.GetComponent<PMPlaceStore> ();
					if (placeStore != null) {
						GameObject containerScale = placeStore.GetContainer ();
						if (containerScale != null) {
							float scale = containerScale.GetComponent<PMFoodContainer> ().GetScale () * placeStore.scale;
							containerScale.transform.localScale = new Vector3 (scale, scale, 1.0f);
						}
					}
				}
				PMHoldObject.SetDestination (gameObject);
				if (searchMouseUp && searchInPlaceStore.Length > 0 && container != null) {
					for (int i = 0; i < searchInPlaceStore.Length; i++) {
						if (searchInPlaceStore [i].gameObject.activeSelf && searchInPlaceStore [i].container == null) {
							PMHoldObject.SetDestination (searchInPlaceStore [i].gameObject);
							break;
						}
					}
				}
				PMPlaceStore destination = PMHoldObject.destination.GetComponent<PMPlaceStore> ();
				if (destination.type != PMStoreType.Customer) {
					if (destination != null) {
						GameObject containerScale = destination.GetContainer ();
						if (containerScale != null) {
							float scale = containerScale.GetComponent<PMFoodContainer> ().GetScale () * destination.scale * 1.05f;
							containerScale.transform.localScale = new Vector3 (scale, scale, 1.0f);
						}
					}
				} else {
					//Highlight order
					PMFoodContainer holdContainer = PMHoldObject.container.GetComponent<PMFoodContainer> ();
					// Only the first order whose ingredients match the held food is highlighted.
					if (destination.isWaiting) {
						int length = destination.orders.Length;
						for (int i = 0; i < length; i++) {
							if (destination.orders [i] != null && holdContainer.CompareIngredients (destination.orders [i].GetComponent<PMFoodContainer> ())) {
								destination.gameObject.GetComponent<PMCustomer> ().HighlightOrder (i);
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Resolves the drop from PMHoldObject.origin onto its destination and always ends by
		/// clearing PMHoldObject; PutOnDestPlace calls it directly to finish an automatic move.
		/// </summary>
		public void OnMouseUp ()
		{
			// During the tutorial, a drop anywhere but the tutorial's destination is cancelled by
			// clearing the destination, and the step-completing drop starts the next step.
			if (PMTutorial.isTutorial) {
				PMPlaceStore origin = null;
				PMPlaceStore destination = null;
				if (PMHoldObject.origin != null) {
					origin = PMHoldObject.origin.GetComponent<PMPlaceStore> ();
				}
				if (PMHoldObject.destination != null) {
					destination = PMHoldObject.destination.GetComponent<PMPlaceStore> ();
				}
				if (PMTutorial.destination != null && !PMTutorial.destination.Equals (destination)) {
					PMHoldObject.destination = null;
				}
				if (PMTutorial.tutorialID == PMTutorial.tutorialCreatePizza) {
					if (PMTutorial.destination.Equals (destination) && PMTutorial.origin.Equals (origin)) {
						PMTutorial.GetInstance ().ClearTutorial ();
						PMTutorial.GetInstance ().StartTutorial_BakePizza ();
					}
				} else if (PMTutorial.tutorialID == PMTutorial.tutorialBakePizza) {
					if (PMTutorial.destination.Equals (destination) && PMTutorial.origin.Equals (origin)) {
						// The bake step only swaps hints here; it completes in FixedUpdate when
						// baking finishes.
						PMTutorial.GetInstance ().bakePizza.SetActive (false);
						PMTutorial.GetInstance ().loadingWheel.SetActive (true);
					}
				} else if (PMTutorial.tutorialID == PMTutorial.tutorialGivePizza) {
					if (PMTutorial.destination.Equals (destination) && PMTutorial.origin.Equals (origin)) {
						PMTutorial.GetInstance ().ClearTutorial ();
						PMTutorial.GetInstance ().StartTutorial_TakeMoney ();
					}
				} else if (PMTutorial.tutorialID == PMTutorial.tutorialGiveJuice) {
					if (PMTutorial.destination.Equals (destination) && PMTutorial.origin.Equals (origin)) {
						PMTutorial.GetInstance ().ClearTutorial ();
						PMTutorial.GetInstance ().StartTutorial_Completed ();
					}
				}
			}
			if (PMHoldObject.origin != null && PMHoldObject.origin.GetComponent<PMPlaceStore> ().hideOnTouch) {
				PMHoldObject.origin.GetComponent<SpriteRenderer> ().enabled = true;
			}
			// A drop needs a destination different from the origin; otherwise the item goes back
			// in the branch below.
			if (PMHoldObject.destination != null && PMHoldObject.container != null && PMHoldObject.origin.GetInstanceID () != PMHoldObject.destination.GetInstanceID ()) {
				PMPlaceStore destination = PMHoldObject.destination.GetComponent<PMPlaceStore> ();
				PMPlaceStore origin = PMHoldObject.origin.GetComponent<PMPlaceStore> ();
				bool put = false;
				// Trashing consumes Creator stock and deducts the item's price.
				if (destination.type == PMStoreType.Trash) {
					if (origin.type == PMStoreType.Creator) {
						if (!origin.infinite) {
							origin.counter -= 1;
						}
					}
					if (PMHoldObject.container != null) {
						PMGameplayManager.AddMoney (-PMHoldObject.container.GetComponent<PMFoodContainer> ().price);
					}
					origin.container = null;
					Destroy (PMHoldObject.container);
					put = true;
				} else if (destination.type == PMStoreType.Money) {//Stored money
					if (origin.type == PMStoreType.Creator) {
						if (origin.visible) {
							origin.SetContainer (PMHoldObject.container);
						} else {
							Destroy (PMHoldObject.container);
							origin.container = null;
						}
					} else if (origin.type == PMStoreType.Plate) {
						origin.SetContainer (PMHoldObject.container);
					}
				} else if (destination.type == PMStoreType.Plate) {
					// The item is moved onto the plate before PutOnPlate runs; if refused, it goes
					// back as for a money drop.
					PMHoldObject.container.transform.position = destination.transform.position;
					if (PutOnPlate ()) {
						if (origin.type == PMStoreType.Creator) {
							if (!origin.infinite) {
								origin.counter -= 1;
							}
						}
						origin.container = null;
						put = true;
					} else {
						if (origin.type == PMStoreType.Creator) {
							if (origin.visible) {
								origin.SetContainer (PMHoldObject.container);
							} else {
								Destroy (PMHoldObject.container);
								origin.container = null;
							}
						} else if (origin.type == PMStoreType.Plate) {
							origin.SetContainer (PMHoldObject.container);
						}
					}
				} else if (destination.type == PMStoreType.Customer) {
					// A served order consumes stock and destroys the item. If refused, a plate or
					// visible creator takes the item back, and otherwise it is destroyed.
					if (PutOnCustomer ()) {
						if (origin.type == PMStoreType.Creator) {
							if (!origin.infinite) {
								origin.counter -= 1;
							}
						}
						Destroy (PMHoldObject.container);
						destination.container = null;
						put = true;
					} else {
						if (origin.type == PMStoreType.Plate) {
							origin.SetContainer (PMHoldObject.container);
						} else if (origin.type == PMStoreType.Creator && origin.visible) {
							origin.SetContainer (PMHoldObject.container);
						} else {
							Destroy (PMHoldObject.container);
						}
					}
				}
				// Only an actual placement plays the destination's sound and resets the origin's
				// progress, so the origin starts the next item from zero.
				if (put) {
					if (destination.putComponentSound != null) {
						destination.putComponentSound.Play ();
					}
					origin.prepareValue = 0f;
				}
			} else if (PMHoldObject.container != null) {
				// With no valid destination, plates and visible creators take the item back, where
				// it eases home via backMove; otherwise it is destroyed.
				PMPlaceStore placeStore = PMHoldObject.origin.GetComponent<PMPlaceStore> ();
				if (placeStore.type == PMStoreType.Plate) {
					placeStore.SetContainer (PMHoldObject.container);
				} else if (placeStore.type == PMStoreType.Creator && placeStore.visible) {
					placeStore.SetContainer (PMHoldObject.container);
				} else {
					Destroy (PMHoldObject.container);
				}
			}
			PMHoldObject.Clear ();
		}

		/// <summary>
		/// Anything other than the dragged item snaps into place with this spot's layer and scale;
		/// the dragged item eases home through FixedUpdate instead. For a spot with state above
		/// zero, recursive calls then advance the food until its state matches or the menu card has
		/// no dish; a spot with state 2 takes food at 0 through 1 to 2.
		/// </summary>
		public virtual void SetContainer (GameObject temp)
		{
			if (PMHoldObject.container != temp) {
				container = temp;
				container.transform.position = transform.position;
				container.GetComponent<SpriteRenderer> ().sortingOrder = layer;
				float scale = container.GetComponent<PMFoodContainer> ().GetScale () * this.scale;
				container.transform.localScale = new Vector3 (scale, scale, 1.0f);
			} else {
				container = temp;
				backMove = true;
			}
			PMFoodContainer foodContainer = container.GetComponent<PMFoodContainer> ();
			if (state > 0 && foodContainer.state != state) {
				foodContainer.state += 1;
				GameObject prepareDish = menuCard.FindDish (foodContainer);
				if (prepareDish != null) {
					Destroy (container);
					SetContainer (prepareDish);
				}
			}
		}

		/// <summary>
		/// Finds the first active, empty destination, loads this spot's item into PMHoldObject as
		/// if picked up, and calls OnMouseUp to drop it there, returning true. An out-of-stock
		/// Creator or empty Plate leaves nothing held, so that drop places nothing. Returns false
		/// when no destination is free.
		/// </summary>
		public bool PutOnDestPlace ()
		{
			int length = destPlaceStore.Length;
			for (int i = 0; i < length; i++) {
				if (destPlaceStore [i] != null && destPlaceStore [i].activeSelf) {
					PMPlaceStore destPlace = destPlaceStore [i].GetComponent<PMPlaceStore> ();
					if (destPlace.active && destPlace.container == null) {
						if (type == PMStoreType.Creator) {
							if (infinite || counter > 0) {
								if (container != null) {
									PMHoldObject.SetContainer (gameObject, container);
								} else {
									PMHoldObject.SetContainer (gameObject, Instantiate (ingredient, destPlaceStore [i].transform.position, Quaternion.identity));
								}
							}
						} else {
							if (type == PMStoreType.Plate) {
								if (container != null) {
									PMHoldObject.SetContainer (gameObject, container);
								}
							}
						}
						PMHoldObject.destination = destPlaceStore [i];
						OnMouseUp ();
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Serves the held food when the customer is waiting and an unfilled order has the same
		/// ingredients. The price is added to the customer's money, the order is cleared and
		/// doneOrders counted; only the first match is served.
		/// </summary>
		public bool PutOnCustomer ()
		{
			PMPlaceStore placeStore = PMHoldObject.destination.GetComponent<PMPlaceStore> ();
			PMFoodContainer foodContainer = PMHoldObject.container.GetComponent<PMFoodContainer> ();
			if (placeStore.isWaiting) {
				int length = placeStore.orders.Length;
				for (int i = 0; i < length; i++) {
					if (placeStore.orders [i] != null && foodContainer.CompareIngredients (placeStore.orders [i].GetComponent<PMFoodContainer> ())) {
						placeStore.money += foodContainer.price;
						placeStore.orders [i] = null;
						placeStore.doneOrders += 1;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// An empty plate with no requiredType takes anything; otherwise the food must pass
		/// requiredState and match a requiredType entry. An occupied plate that allows additions
		/// merges both ingredient lists, and the drop succeeds only if the menu card knows that
		/// dish.
		/// </summary>
		public bool PutOnPlate ()
		{
			PMPlaceStore placeStore = PMHoldObject.destination.GetComponent<PMPlaceStore> ();
			if (placeStore.container == null) {
				if (placeStore.requiredType.Length == 0) {//Add to empty plate
					placeStore.SetContainer (PMHoldObject.container);
					return true;
				}
				PMFoodContainer originFood = PMHoldObject.container.GetComponent<PMFoodContainer> ();
				bool requiredPass = false;
				// ciPreparer stays true unless the food's state matched a requiredState entry, and
				// it is passed on to both ingredient comparisons.
				bool ciPreparer = true;
				for (int j = 0; j < placeStore.requiredState.Length; j++) {
					if (originFood.state == placeStore.requiredState [j]) {
						requiredPass = true;
						ciPreparer = false;
						break;
					}
				}
				if (placeStore.requiredState.Length == 0) {
					requiredPass = true;
				}
				if (requiredPass) {
					int length = placeStore.requiredType.Length;
					for (int i = 0; i < length; i++) {
						PMFoodContainer foodContainer = placeStore.requiredType [i].GetComponent<PMFoodContainer> ();
						if (placeStore.onlyRequired) {
							if (foodContainer.CompareIngredients (originFood, ciPreparer)) {
								placeStore.SetContainer (PMHoldObject.container);
								return true;
							}
						} else if (foodContainer.CompareSimilarIngredients (originFood, ciPreparer)) {
							placeStore.SetContainer (PMHoldObject.container);
							return true;
						}
					}
				}
			} else if (placeStore.requiredType.Length == 0 || (placeStore.requiredType.Length != 0 && !placeStore.onlyRequired)) {//Add to filed plate
				PMFoodContainer placeFoodContainer = placeStore.container.GetComponent<PMFoodContainer> ();
				PMFoodContainer originFood = PMHoldObject.container.GetComponent<PMFoodContainer> ();
				// Refused when the plate's food is in a higher state than the held food.
				if (placeFoodContainer.state > originFood.state) {
					return false;
				}
				// The plate's ingredients come first, then the held ones, so 2 + 1 gives 3
				// entries. The temporary object exists only for the menu-card lookup.
				int count = placeFoodContainer.ingredients.Length + originFood.ingredients.Length;
				GameObject tempObject = new GameObject ();
				PMFoodContainer foodContainer = tempObject.AddComponent<PMFoodContainer> ();
				foodContainer.ingredients = new PMIngredient[count];
				for (int i = 0; i < count; i++) {
					if (i < placeFoodContainer.ingredients.Length) {
						foodContainer.ingredients [i] = placeFoodContainer.ingredients [i];
					} else {
						int tempIndex = placeFoodContainer.ingredients.Length;
						foodContainer.ingredients [i] = originFood.ingredients [i - tempIndex];
					}
				}
				GameObject prepareDish = placeStore.menuCard.FindDish (foodContainer);
				Destroy (tempObject);
				// On a match, both originals are destroyed and replaced by the found dish.
				if (prepareDish != null) {
					Destroy (placeStore.container);
					Destroy (PMHoldObject.container);
					placeStore.SetContainer (prepareDish);
					return true;
				}
			}
			return false;
		}

		public void SetWaiting (bool value)
		{
			isWaiting = value;
		}

		public void SetMoneyID (int id)
		{
			moneyID = id;
		}

		public int GetMoneyID ()
		{
			return moneyID;
		}

		/// <summary>
		/// True while cooking is still in progress, not once it has finished.
		/// </summary>
		public bool IsPrepared ()
		{
			return prepare;
		}

		public GameObject GetContainer ()
		{
			return container;
		}

		public void SetMoney (float value)
		{
			money = value;
		}

		public float GetMoney ()
		{
			return money;
		}

		/// <summary>
		/// Counts orders served through PutOnCustomer since Start or Reset.
		/// </summary>
		public int GetDoneOrders ()
		{
			return doneOrders;
		}
	}
}
