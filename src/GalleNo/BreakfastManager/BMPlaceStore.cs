/*
 * Runs one spot on the kitchen board that holds at most one food object and behaves as an
 * ingredient source, plate, trash, customer seat or money spot, depending on `type`. Each fixed
 * step it glides a returned item back into place, respawns visible ingredients and advances
 * `prepareValue`: from 0 to 1 it cooks, and from 1 to 2 it burns. At each of those two thresholds
 * the held object is swapped for the next-state dish from `menuCard`. Drag and drop goes through
 * the static `BMHoldObject`: `OnMouseDown` loads it, `OnMouseOver` records the hovered
 * destination, and `OnMouseUp` resolves the drop by destination type and then clears it.
 * `PutOnDestPlace` and `AutoPutOnDestPlace` fake a drop by setting the destination and calling
 * `OnMouseUp` directly, and static `BMTutorial` state gates and advances tutorial steps
 * throughout.
 */
using UnityEngine;
using System.Linq;

namespace GalleNo.BreakfastManager 
{
/// <summary>
/// Unity only sends the `OnMouse*` callbacks below to objects with a collider, so the
/// `BoxCollider2D` is needed for any interaction.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class BMPlaceStore : MonoBehaviour
{

	/// <summary>
	/// Sets the pick-up and put-down flags in `Start`, and selects the branch `OnMouseUp` takes
	/// when this place is the drop destination.
	/// </summary>
	public BMStoreType type = BMStoreType.Ingredient;
	
	//Creator
	[Header("Creator")]
	public bool visible;
	/// <summary>
	/// When an item is taken from this place, `OnMouseDown` hides this sprite, and `OnMouseUp`
	/// shows it again on the origin.
	/// </summary>
	public bool hideOnTouch = false;
	/// <summary>
	/// Read only when `infinite` is false: spawning and picking need `counter &gt; 0`, and each
	/// successful drop to trash, plate or customer subtracts one.
	/// </summary>
	public int counter;
	/// <summary>
	/// Prefab cloned for ingredient places; `Start` calls `UpdatePrice` on its `BMFoodContainer`
	/// before any copy is made.
	/// </summary>
	public GameObject ingredient;
	
	//Plate
	[Header("Plate")]
	public bool onlyRequired;
	/// <summary>
	/// When empty, any item may land on this empty plate and any item may be combined with its
	/// contents in `PutOnPlate`.
	/// </summary>
	public GameObject[] requiredType;
	/// <summary>
	/// States accepted for the first item on an empty plate; when empty, any state is accepted.
	/// </summary>
	public int[] requiredState;
	/// <summary>
	/// Looks up the dish object for a container's ingredients and state; when it returns null, the
	/// current object is kept.
	/// </summary>
	public BMMenuCard menuCard;
	/// <summary>
	/// A held item matching any of these, compared with the relaxed flag set, is refused by
	/// `PutOnPlate` before any other check.
	/// </summary>
	public GameObject[] IgnoredObjectsWithState;
	/// <summary>
	/// Follows the held item during a drag from a plate, and snaps back to this place on release.
	/// </summary>
	public Transform PlateTransform;
	
	//Customer
	[Header("Customer")]
	public GameObject[] orders;

	//Food Container
	public int layer;
	/// <summary>
	/// When above zero, `SetContainer` raises a received item's state one step at a time through
	/// `menuCard` until it equals this value or no dish is found.
	/// </summary>
	public int state;
	/// <summary>
	/// Per-second rate for `prepareValue` from 0 to 1; zero disables cooking. For example, 0.25
	/// gives four seconds of unpaused fixed steps.
	/// </summary>
	public float prepareSpeed;
	/// <summary>
	/// Per-second rate for `prepareValue` from 1 to 2; reaching 2 advances the item's state once
	/// more.
	/// </summary>
	public float burnSpeed;
	/// <summary>
	/// When set, a preview of the next-state dish fades in over the item, with its alpha following
	/// `prepareValue`.
	/// </summary>
	public bool transition;
	public AudioSource prepareSound;
	public AudioSource prepareEndSound;
	public AudioSource putComponentSound;
	/// <summary>
	/// When cooking completes, the finished item is pushed to the first free place in
	/// `destPlaceStore`.
	/// </summary>
	public bool autoPutOnDestPlace;
	/// <summary>
	/// Candidate destinations, scanned in order; the first one that is non-null, active, marked
	/// `active` and empty is used.
	/// </summary>
	public GameObject[] destPlaceStore;

	[Header("Tap + Drag + Drop")]
	public bool hasDoubleTapSupport;
	/// <summary>
	/// True when the latest tap came within `doubleTapDetectTime` seconds of the previous one.
	/// </summary>
	public bool isDoubleTap;
	public float doubleTapDetectTime = 0.5f;
	/// <summary>
	/// Starts at negative infinity so the first tap can never count as a double tap.
	/// </summary>
	public float lastTapTime = float.NegativeInfinity;

	[Header("Settings")]
	public bool active = true;
	/// <summary>
	/// Multiplies the item's own `GetScale` for display; hovering in `OnMouseOver` adds a further
	/// 5%.
	/// </summary>
	public float scale = 1f;
	/// <summary>
	/// When false, `counter` limits how many items this place can hand out.
	/// </summary>
	public bool infinite = true;
	
	/// <summary>
	/// The single food object on this place, or null when the place is empty; other places assign
	/// it directly in `OnMouseUp`.
	/// </summary>
	protected GameObject container;
	/// <summary>
	/// Fading preview of the next state; destroyed when cooking completes.
	/// </summary>
	protected GameObject prepareContainer;

	private bool canPickUp = false;
	private bool canPutDown = false;

	/// <summary>
	/// True only while the cooking stage is running; it blocks pick-up in `OnMouseDown`.
	/// </summary>
	private bool prepare = false;
	/// <summary>
	/// Range 0 to 1 is cooking and 1 to 2 is burning; it is reset to 0 after a successful drop from
	/// this origin.
	/// </summary>
	protected float prepareValue = 0f;
	
	private Color transitionColor;
	
	//Time Crisis
	private int doneOrders = 0;
	/// <summary>
	/// A customer place accepts dishes only while this is true; it is set from outside through
	/// `SetWaiting`.
	/// </summary>
	private bool isWaiting = false;
	
	//Bank point
	private float money = 0f;
	/// <summary>
	/// Index into `BMCustomerManager.emptyPlace` that is released when the money here is collected.
	/// </summary>
	private int moneyID = 0;

	/// <summary>
	/// True while the item glides back here after a failed or cancelled drop.
	/// </summary>
	protected bool backMove = false;

	/// <summary>
	/// State given to the merged ingredient list when `PutOnPlate` looks up a combined dish.
	/// </summary>
	public int DesiredState;

	/// <summary>
	/// Destroys the held and preview objects and zeroes progress, orders and money; `type`, flags
	/// and `counter` keep their values.
	/// </summary>
	public void Reset()
	{
		Destroy(container);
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
		// Any type not listed below keeps both flags false, so the place neither gives nor takes
		// items.
		if (type == BMStoreType.Ingredient)
		{
			canPickUp = true;
			canPutDown = false;

			//Prepare the ingredient price
			if (ingredient != null)
				ingredient.GetComponent<BMFoodContainer>().UpdatePrice();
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
		
		prepareValue = 0f;
	}
	
	public virtual void FixedUpdate ()
	{
		// While paused, sounds are paused and no glide, spawn or cooking progress happens.
		if (BMGameplayManager.pause) 
		{
			if (prepareSound != null && prepareSound.isPlaying)
				prepareSound.Pause();
				
			if (prepareEndSound != null && prepareEndSound.isPlaying)
				prepareEndSound.Pause();

			return;
		}
		else
		{
			if (prepareSound != null)
				prepareSound.UnPause();
				
			if (prepareEndSound != null && prepareEndSound.isPlaying)
				prepareEndSound.UnPause();
		}

		// Glide back: each axis lerps with t = fixedDeltaTime × distance × 15, where distance is
		// floored at 0.5. For example, 2 units at a 0.02 step gives t = 0.6, while 0.1 units gives
		// t = 0.15.
		if (container != null && backMove)
		{
			Vector3 containerPos = container.transform.position;
			Vector3 selfPos = transform.position;

			// The glide ends only when all three coordinates are exactly equal; only then are the
			// sorting order and scale restored.
			if (containerPos.x != selfPos.x || containerPos.y != selfPos.y || containerPos.z != selfPos.z)
			{
				Vector3 speed = selfPos - containerPos;

				float minSpeed = 0.5f;

				speed.x = Mathf.Abs(speed.x);
				speed.x = (speed.x < minSpeed) ? minSpeed : speed.x;

				speed.y = Mathf.Abs(speed.y);
				speed.y = (speed.y < minSpeed) ? minSpeed : speed.y;

				speed.z = Mathf.Abs(speed.z);
				speed.z = (speed.z < minSpeed) ? minSpeed : speed.z;

				float fix = 15f;

				containerPos.x = BMApplicationData.Lerp(containerPos.x, selfPos.x, Time.fixedDeltaTime * speed.x * fix);
				containerPos.y = BMApplicationData.Lerp(containerPos.y, selfPos.y, Time.fixedDeltaTime * speed.y * fix);
				containerPos.z = BMApplicationData.Lerp(containerPos.z, selfPos.z, Time.fixedDeltaTime * speed.z * fix);

				container.transform.position = containerPos;
			}
			else
			{
				backMove = false;
				container.GetComponent<SpriteRenderer> ().sortingOrder = layer;
				float newScale = container.GetComponent<BMFoodContainer>().GetScale() * scale;
				container.transform.localScale = new Vector3(newScale, newScale, 1f);
			}
		}

		// Refills a visible ingredient spot as soon as it is empty, as long as stock remains.
		if (type == BMStoreType.Ingredient && visible && container == null && ingredient != null)
		{
			if (infinite || counter > 0)
				SetContainer(Instantiate(ingredient));
		}

			
		if (container != null)
		{
			// Cooking stage; it is skipped once the level has ended.
			if (prepareSpeed > 0.0f && prepareValue < 1.0f && !BMGameplayManager.endLevel)
			{
				// The loop sound is started only early in the stage, so a sound stopped later is
				// not restarted.
				if (prepareValue <= 0.2f)
				{
					if (prepareSound != null && !prepareSound.isPlaying)
						prepareSound.Play();
				}
				
				prepareValue += Time.fixedDeltaTime * prepareSpeed;
				prepare = true;
				
				if (transition)
				{
					if (prepareContainer == null)
					{
						BMFoodContainer originalContainer = container.GetComponent<BMFoodContainer>();	
						// The preview is the dish for the next state; the sorting order `layer +
						// 1` draws it above the current item.
						GameObject dish = menuCard.FindDishState(originalContainer, originalContainer.state + 1);
						if (dish != null)
						{
							prepareContainer = dish;
							prepareContainer.transform.position = transform.position;
							prepareContainer.GetComponent<SpriteRenderer>().sortingOrder = layer + 1;
							transitionColor = prepareContainer.GetComponent<SpriteRenderer>().color;

							float newScale = prepareContainer.GetComponent<BMFoodContainer>().GetScale() * scale;
							prepareContainer.transform.localScale = new Vector3(newScale, newScale, 1f);
							prepareContainer.transform.rotation = container.transform.rotation;
						}
					}
					// Alpha is clamped to 1 because `prepareValue` can pass 1 in the final step.
					transitionColor.a = (prepareValue > 1f) ? 1f : prepareValue;
					if (prepareContainer != null)
						prepareContainer.GetComponent<SpriteRenderer>().color = transitionColor;
				}
				
				if (prepareValue >= 1.0f)
				{
					// Clamping to exactly 1 makes the burn stage start from a known value.
					prepareValue = 1f;
					if (prepareSound != null)
						prepareSound.Stop();
						
					if (prepareEndSound != null)
						prepareEndSound.Play();
						
					if (prepareContainer != null)
					{
						Destroy(prepareContainer);
						prepareContainer = null;
					}

					BMFoodContainer currentContainer = container.GetComponent<BMFoodContainer>();

					currentContainer.state++;

					// When no dish matches, the raised state is kept on the existing object.
					GameObject currentDish = menuCard.FindDish(currentContainer);

					if (currentDish != null)
					{
						Destroy(container);
						SetContainer(currentDish);
					}

					prepare = false;

					// Auto-delivery runs inside the fixed step, through the same drop logic as a
					// player drag.
					if (autoPutOnDestPlace)
					{
						AutoPutOnDestPlace();
					}
				}
			}

			//Tutorial
			if (BMTutorial.isTutorial)
			{
				// Tutorial steps move on once this place is the tutorial destination and its
				// cooking has reached 1.
				if (BMTutorial.tutorialID == BMTutorial.tutorialBakePizza && BMTutorial.destination.Equals(this) && prepareValue >= 1)
				{
						BMTutorial.GetInstance().ClearTutorial();
						BMTutorial.GetInstance().StartTutorial_CreatePizza();
				}
				else if (BMTutorial.tutorialID == BMTutorial.tutorial_Toaster_2 && prepareValue >= 1 && BMTutorial.destination.Equals(this))
				{
						BMTutorial.GetInstance().ClearTutorial();
						BMTutorial.GetInstance().StartTutorial_Toaster_3();
				}
				else if (BMTutorial.tutorialID == BMTutorial.tutorial_FryingPan_2 && prepareValue >= 1 && BMTutorial.destination.Equals(this))
				{
					BMTutorial.GetInstance().ClearTutorial();
					BMTutorial.GetInstance().StartTutorial_FryingPan_3();
				}
				else if (BMTutorial.tutorialID == BMTutorial.tutorialGivePizza || BMTutorial.tutorialID == BMTutorial.tutorial_Toaster_3 || 
						BMTutorial.tutorialID == BMTutorial.tutorial_FryingPan_3)
				{
					// During the serving steps, the tutorial origin is pinned at 1 every step, so
					// its cooking never restarts.
					if (BMTutorial.origin.Equals(this))
						prepareValue = 1f;
				}
			}
				
			// Burning pauses while the player holds this item, and stops once `prepareValue`
			// reaches 2.
			if (burnSpeed > 0.0f && prepareValue >= 1.0f && prepareValue < 2.0f && container != BMHoldObject.container && !BMGameplayManager.endLevel)
			{
				prepareValue += Time.fixedDeltaTime * burnSpeed;
				
				// After 2, the range check above fails, so the state is advanced only once.
				if (prepareValue >= 2.0f)
				{
					BMFoodContainer burnContainer = container.GetComponent<BMFoodContainer>();
					burnContainer.state++;
					GameObject burnDish = menuCard.FindDish(burnContainer);
					if (burnDish != null)
					{
						Destroy(container);
						SetContainer(burnDish);
					}
				}
			}
		}
	}
	
	//Repeat if pressed
	void OnMouseDrag()
	{	
		// Only the first touch moves the held item. The screen point is given a depth of minus the
		// camera's z, so it lands on the world z = 0 plane for a camera looking along +z.
		if (BMHoldObject.container != null)
		{
			if (Input.touchCount > 0)
			{
				Touch currentTouch = Input.GetTouch(0);
				BMHoldObject.container.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(currentTouch.position.x, 
					currentTouch.position.y, -Camera.main.transform.position.z));
			}
			if (type == BMStoreType.Plate && PlateTransform != null)
				PlateTransform.position = BMHoldObject.container.transform.position;
		}
	}
	
	//initialize if pressed
	public virtual void OnMouseDown()
	{
		// Runs on the pressed place and starts a gesture; during a pause it does nothing.
		if (BMGameplayManager.pause)
			return;
		//Tutorial Specified
		if (BMTutorial.isTutorial)
		{
			// In intro steps all taps are ignored, and in other steps only the tutorial origin
			// responds.
			if (BMTutorial.tutorialID == BMTutorial.tutorialWelcome || 
			    BMTutorial.tutorialID == BMTutorial.tutorial_Toaster_Intro ||
				BMTutorial.tutorialID == BMTutorial.tutorial_FryingPan_Intro)
			{
				return;
			}
			else if (BMTutorial.origin != null && !BMTutorial.origin.Equals(this))
			{
				return;
			}
			else if (BMTutorial.tutorialID == BMTutorial.tutorialTakeMoney && BMTutorial.origin.Equals(this))
			{
				BMTutorial.GetInstance().ClearTutorial();
				BMTutorial.GetInstance().StartTutorial_GiveJuice();
			}
		}

		//Double tap
		if (hasDoubleTapSupport)
		{
			// The time window is computed from the previous tap before `lastTapTime` is
			// overwritten.
			float time = lastTapTime + doubleTapDetectTime;
			lastTapTime = Time.time;

			isDoubleTap = time > Time.time;

			if (isDoubleTap)
			{
				// A double tap on an ingredient sends it straight to a destination instead of
				// starting a drag.
				if (type == BMStoreType.Ingredient)
				{
					AutoPutOnDestPlace();
					return;
				}
				else
				{
					// Non-ingredient places clear the timer, so a third quick tap is not counted
					// as another double tap.
					isDoubleTap = false;
					lastTapTime = float.NegativeInfinity;
				}
			}
		}

		
		//Special cases
		if (type == BMStoreType.Money && container != null)
		{
			// Collecting money frees the seat slot, removes the coin object and pays out the
			// stored amount.
			BMCustomerManager.emptyPlace[moneyID] = true;
			Destroy(container);
			container = null;
			BMGameplayManager.AddMoney(money);
			return;
		}
		else if (active && canPickUp && BMHoldObject.origin == null && !prepare && !BMGameplayManager.endLevel)
		{
			// With double-tap support, a single tap skips the auto-put and falls through to a
			// normal drag.
			bool isCatch = true;
			if (hasDoubleTapSupport)
			{
				if (!isDoubleTap)
					isCatch = false;
			}

			// Without double-tap support, any place with destinations never starts a drag; it only
			// tries the auto-put.
			if (isCatch && (PutOnDestPlace() || destPlaceStore.Length > 0))
			{
				//Do nothing, only put
			}
			else
			{
				//General case
				Vector3 createPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));

				if (type == BMStoreType.Ingredient)
				{
					if (infinite || counter > 0)
					{
						// The sprite stays hidden until `OnMouseUp` runs on release.
						if (hideOnTouch)
							gameObject.GetComponent<SpriteRenderer>().enabled = false;

						// Hands over the displayed item, or spawns a fresh one under the pointer
						// when this spot is empty.
						if (container != null)
							BMHoldObject.SetContainer(gameObject, container);
						else	
							BMHoldObject.SetContainer(gameObject, Instantiate(ingredient, createPosition, Quaternion.identity));
					}
				}
				else if (type == BMStoreType.Plate)
				{
					if (container != null)
						BMHoldObject.SetContainer(gameObject, container);
				}
			}
		}
	}
	
	/// <summary>
	/// Called every frame the pointer is over this place while something is held. It restores the
	/// previous destination's scale before marking this place, so only the current target is
	/// enlarged.
	/// </summary>
	public virtual void OnMouseOver()
	{
		if (active && canPutDown && BMHoldObject.container != null)
		{
			BMPlaceStore destination;
			if (BMHoldObject.destination != null)
			{
				destination = BMHoldObject.destination.GetComponent<BMPlaceStore>();
				if (destination != null)
				{
					GameObject destination_container = destination.GetContainer();
					if (destination_container != null)
					{
						float destinationNewScale = destination_container.GetComponent<BMFoodContainer>().GetScale() * destination.scale;
						destination_container.transform.localScale = new Vector3(destinationNewScale, destinationNewScale, 1f);
					}
				}
			}
			
			// This place becomes the drop target that `OnMouseUp` will read.
			BMHoldObject.SetDestination(gameObject);
			destination = BMHoldObject.destination.GetComponent<BMPlaceStore>();
			
			if (destination.type != BMStoreType.Customer)
			{
				if (destination != null)
				{
					GameObject destination_container = destination.GetContainer();
					if (destination_container != null)
					{
						// Enlarges by 5% to show the hovered target.
						float destinationNewScale = destination_container.GetComponent<BMFoodContainer>().GetScale() * destination.scale * 1.05f;
						destination_container.transform.localScale = new Vector3(destinationNewScale, destinationNewScale, 1f);
					}
				}
			}
			else
			{
				// For a waiting customer, highlights the first order that matches the held item.
				BMFoodContainer dishContainer = BMHoldObject.container.GetComponent<BMFoodContainer>();

				if (destination.isWaiting)
				{
					int orderSize = destination.orders.Length;

					for (int i = 0; i < orderSize; i++)
					{
						if (destination.orders[i] != null)
						{
							BMFoodContainer orderContainer = destination.orders[i].GetComponent<BMFoodContainer>();
							
							if (dishContainer.CompareIngredients(orderContainer))
							{
								//set orange
								destination.gameObject.GetComponent<BMCustomer>().HighlightOrder(i);
								break;
							}
						}
					}
				}
			}
		}
	}
	
	//Drop
	public void OnMouseUp()
	{
		// Unity sends this to the place where the press began, so `this` is normally the origin;
		// `PutOnDestPlace` also calls it directly.
		if (type == BMStoreType.Plate && PlateTransform != null)
			PlateTransform.position = transform.position;

		//Tutorial
		if (BMTutorial.isTutorial)
		{
			BMPlaceStore destination = null;
			BMPlaceStore origin= null;
			
			if (BMHoldObject.origin != null)
				origin = BMHoldObject.origin.GetComponent<BMPlaceStore>();
			
			if (BMHoldObject.destination != null)
				destination = BMHoldObject.destination.GetComponent<BMPlaceStore>();
			
			// In the tutorial, a drop anywhere other than the expected destination is cancelled,
			// so the item returns to its origin.
			if (BMTutorial.destination != null && !BMTutorial.destination.Equals(destination))
				BMHoldObject.destination = null;
			
			// Each step advances only when both the origin and the destination match those the
			// tutorial expects.
			if (BMTutorial.tutorialID == BMTutorial.tutorialCreatePizza)
			{
				if (BMTutorial.destination.Equals(destination) && BMTutorial.origin.Equals(origin))
				{
					BMTutorial.GetInstance().ClearTutorial();
					BMTutorial.GetInstance().StartTutorial_GivePizza();
				}
			}
			else if (BMTutorial.tutorialID == BMTutorial.tutorialBakePizza)
			{
				if (BMTutorial.destination.Equals(destination) && BMTutorial.origin.Equals(origin))
				{
					BMTutorial.GetInstance().bakePizza.SetActive(false);
					BMTutorial.GetInstance().loadingWheel.SetActive(true);
				}
			}
			else if (BMTutorial.tutorialID == BMTutorial.tutorialGivePizza)
			{
				if (BMTutorial.destination.Equals(destination) && BMTutorial.origin.Equals(origin))
				{
					BMTutorial.GetInstance().ClearTutorial();
					BMTutorial.GetInstance().StartTutorial_TakeMoney();
				}
			}
			else if (BMTutorial.tutorialID == BMTutorial.tutorialGiveJuice)
			{
				if (BMTutorial.destination.Equals(destination) && BMTutorial.origin.Equals(origin))
				{
					BMTutorial.GetInstance().ClearTutorial();
					BMTutorial.GetInstance().StartTutorial_Completed();
				}
			}
			else if (BMTutorial.tutorialID == BMTutorial.tutorial_Toaster_1)
			{
				if (BMTutorial.destination.Equals(destination) && BMTutorial.origin.Equals(origin))
				{
					BMTutorial.GetInstance().ClearTutorial();
					BMTutorial.GetInstance().StartTutorial_Toaster_2();
				}
			}
			else if (BMTutorial.tutorialID == BMTutorial.tutorial_Toaster_3)
			{
				if (BMTutorial.destination.Equals(destination) && BMTutorial.origin.Equals(origin))
				{
					BMTutorial.GetInstance().ClearTutorial();
					BMTutorial.GetInstance().StartTutorial_Toaster_4();
				}
			}
			else if (BMTutorial.tutorialID == BMTutorial.tutorial_Toaster_4)
			{
				if (BMTutorial.destination.Equals(destination) && BMTutorial.origin.Equals(origin))
				{
					BMTutorial.GetInstance().ClearTutorial();
					BMTutorial.GetInstance().StartTutorial_Toaster_5();
				}
			}
			else if (BMTutorial.tutorialID == BMTutorial.tutorial_Toaster_5)
			{
				if (BMTutorial.destination.Equals(destination) && BMTutorial.origin.Equals(origin))
				{
					BMTutorial.GetInstance().ClearTutorial();
					BMTutorial.GetInstance().StartTutorial_Toaster_Finish();
				}
			}
			else if (BMTutorial.tutorialID == BMTutorial.tutorial_FryingPan_1)
			{
				if (BMTutorial.destination.Equals(destination) && BMTutorial.origin.Equals(origin))
				{
					BMTutorial.GetInstance().ClearTutorial();
					BMTutorial.GetInstance().StartTutorial_FryingPan_2();
				}
			}
			else if (BMTutorial.tutorialID == BMTutorial.tutorial_FryingPan_3)
			{
				if (BMTutorial.destination.Equals(destination) && BMTutorial.origin.Equals(origin))
				{
					BMTutorial.GetInstance().ClearTutorial();
					BMTutorial.GetInstance().StartTutorial_FryingPan_4();
				}
			}
			else if (BMTutorial.tutorialID == BMTutorial.tutorial_FryingPan_4)
			{
				if (BMTutorial.destination.Equals(destination) && BMTutorial.origin.Equals(origin))
				{
					BMTutorial.GetInstance().ClearTutorial();
					BMTutorial.GetInstance().StartTutorial_FryingPan_Finish();
				}
			}
		}
		
		// Shows the origin sprite again that `OnMouseDown` hid.
		if (BMHoldObject.origin != null && BMHoldObject.origin.GetComponent<BMPlaceStore>().hideOnTouch)
		{
			BMHoldObject.origin.GetComponent<SpriteRenderer>().enabled = true;
		}

		// A real drop needs a different place; releasing over the origin or over nothing falls to
		// the return branch below.
		if (BMHoldObject.destination != null && BMHoldObject.container != null && 
			BMHoldObject.origin.GetInstanceID() != BMHoldObject.destination.GetInstanceID())
		{
			BMPlaceStore destination = BMHoldObject.destination.GetComponent<BMPlaceStore>();
			BMPlaceStore origin = BMHoldObject.origin.GetComponent<BMPlaceStore>();
			bool success = false;

			// Trashing charges the item's price, uses up one unit of stock and empties the origin.
			if (destination.type == BMStoreType.Trash)
			{
				if (origin.type == BMStoreType.Ingredient && !origin.infinite)
					origin.counter--;

				if (BMHoldObject.container != null)
					BMGameplayManager.AddMoney(-BMHoldObject.container.GetComponent<BMFoodContainer>().price);

				origin.container = null;
				Destroy(BMHoldObject.container);

				success = true;
			}
			else if (destination.type == BMStoreType.Money)
			{
				// A money spot never accepts items, so `success` stays false and the item returns
				// to its origin, or is destroyed for a hidden ingredient.
				if (origin.type == BMStoreType.Ingredient)
				{
					if (origin.visible)
						origin.SetContainer(BMHoldObject.container);
					else
					{
						Destroy(BMHoldObject.container);
						origin.container = null;
					}
				}
				else if (origin.type == BMStoreType.Plate)
				{
					origin.SetContainer(BMHoldObject.container);
				}
			}
			else if (destination.type == BMStoreType.Plate)
			{
				// The item is moved onto the plate first, so a merge or an accepted placement
				// appears in place.
				BMHoldObject.container.transform.position = destination.transform.position;

				if (PutOnPlate())
				{
					if (origin.type == BMStoreType.Ingredient && !origin.infinite)
						origin.counter--;

					origin.container = null;
					success = true;
				}
				else if (origin.type == BMStoreType.Ingredient)
				{
					if (origin.visible)
						origin.SetContainer(BMHoldObject.container);
					else
					{
						Destroy(BMHoldObject.container);
						origin.container = null;
					}
				}
				else if (origin.type == BMStoreType.Plate)
				{
					origin.SetContainer(BMHoldObject.container);
				}
			}
			else if (destination.type == BMStoreType.Customer)
			{
				if (PutOnCustomer())
				{
					if (origin.type == BMStoreType.Ingredient && !origin.infinite)
						origin.counter--;

					Destroy(BMHoldObject.container);
					// This clears the customer's own slot, not the origin's.
					destination.container = null;
					success = true;
				}
				else if (origin.type == BMStoreType.Plate || 
					(origin.type == BMStoreType.Ingredient && origin.visible))
				{
					origin.SetContainer(BMHoldObject.container);
				}
				else
				{
					Destroy(BMHoldObject.container);
				}
			}
			
			// The origin's sound is preferred over the destination's. Resetting `prepareValue`
			// makes the next item cook from zero.
			if (success)
			{
				if (origin.putComponentSound != null)
					origin.putComponentSound.Play();
				else if (destination.putComponentSound != null)
					destination.putComponentSound.Play();

				origin.prepareValue = 0f;
			}
		}
		else if (BMHoldObject.container != null)
		{
			// The item goes back to a plate or a visible ingredient spot; anything else is
			// destroyed.
			BMPlaceStore origin = BMHoldObject.origin.GetComponent<BMPlaceStore>();
			
			if (origin.type == BMStoreType.Plate)
			{
				origin.SetContainer(BMHoldObject.container);
			}
			else if (origin.type == BMStoreType.Ingredient && origin.visible)
			{
				origin.SetContainer(BMHoldObject.container);
			}
			else
			{
				Destroy(BMHoldObject.container);
			}
		}
		
		// Always ends the gesture, so the next press starts from an empty `BMHoldObject`.
		BMHoldObject.Clear();
	}
	
	//Container Handle
	public virtual void SetContainer(GameObject temp)
	{
		// A held item is not snapped here; it glides back through `backMove`, and its sorting
		// order and scale are applied when the glide ends.
		if (BMHoldObject.container != temp)
		{
			container = temp;
			container.transform.position = transform.position;
			container.GetComponent<SpriteRenderer>().sortingOrder = layer;

			float newScale = container.GetComponent<BMFoodContainer>().GetScale() * scale;
			container.transform.localScale = new Vector3(newScale, newScale, 1f);
		}
		else
		{
			container = temp;
			backMove = true;
		}
		
		BMFoodContainer containerObject = container.GetComponent<BMFoodContainer>();
		// Example: with `state` 2 and an incoming state 0, it steps to 1, swaps in the dish,
		// recurses, steps to 2, and then stops.
		if (state > 0 && containerObject.state != state)
		{
			containerObject.state++;
			GameObject dish = menuCard.FindDish(containerObject);
			if (dish != null)
			{
				Destroy(container);
				SetContainer(dish);
			}
		}
	}
	
	/// <summary>
	/// Loads the item into `BMHoldObject` and drops it on the first free destination with the
	/// normal `OnMouseUp` rules. It returns true once a free destination is found, even when
	/// nothing could be loaded.
	/// </summary>
	public bool PutOnDestPlace()
	{
		int storeSize = destPlaceStore.Length;
		for (int i = 0; i < storeSize; i++)
		{
			if (destPlaceStore[i] != null)
			{
				if (destPlaceStore[i].activeSelf)
				{
					BMPlaceStore destination = destPlaceStore[i].GetComponent<BMPlaceStore>();
					
					if (destination.active && destination.container == null)
					{
						//Create the next container
						if (type == BMStoreType.Ingredient)
						{
							if (infinite || counter > 0)
							{
								if (container != null)
									BMHoldObject.SetContainer(gameObject, container);
								else
									BMHoldObject.SetContainer(gameObject, 
									                          Instantiate (ingredient, destPlaceStore[i].transform.position, Quaternion.identity));
							}
						}
						else if (type == BMStoreType.Plate)
						{
							if (container != null)
								BMHoldObject.SetContainer(gameObject, container);
						}
						
						BMHoldObject.destination = destPlaceStore[i];
						OnMouseUp();

						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Same as `PutOnDestPlace`, but it saves and restores `BMHoldObject`'s fields around the call,
	/// so a drag in progress elsewhere survives this automatic drop.
	/// </summary>
	public bool AutoPutOnDestPlace()
	{
		GameObject oldContainer = BMHoldObject.container;
		GameObject oldDestination = BMHoldObject.destination;
		GameObject oldOrigin = BMHoldObject.origin;

		int storeSize = destPlaceStore.Length;
		for (int i = 0; i < storeSize; i++)
		{
			if (destPlaceStore[i] != null)
			{
				if (destPlaceStore[i].activeSelf)
				{
					BMPlaceStore destination = destPlaceStore[i].GetComponent<BMPlaceStore>();
					
					if (destination.active && destination.container == null)
					{
						//Create the next container
						if (type == BMStoreType.Ingredient)
						{
							if (infinite || counter > 0)
							{
								if (container != null)
									BMHoldObject.SetContainer(gameObject, container);
								else
									BMHoldObject.SetContainer(gameObject, 
									                          Instantiate (ingredient, destPlaceStore[i].transform.position, Quaternion.identity));
							}
						}
						else if (type == BMStoreType.Plate)
						{
							if (container != null)
								BMHoldObject.SetContainer(gameObject, container);
						}
						
						BMHoldObject.destination = destPlaceStore[i];
						OnMouseUp();

						BMHoldObject.container = oldContainer;
						BMHoldObject.destination = oldDestination;
						BMHoldObject.origin = oldOrigin;

						return true;
					}
				}
			}
		}

		return false;
	}
	
	//Customer Put
	public bool PutOnCustomer()
	{
		// Accepts nothing unless the customer place is currently waiting.
		BMPlaceStore destination = BMHoldObject.destination.GetComponent<BMPlaceStore>();
		BMFoodContainer holdContainer = BMHoldObject.container.GetComponent<BMFoodContainer>();
		
		//Time Crisis - Check if customer is accepting anything still
		if (!destination.isWaiting)
			return false;
		
		int orderSize = destination.orders.Length;

		//Serve candy - bonus time
		if (holdContainer.ingredients.Contains(BMIngredient.GiftCookie))
		{
			// A held item containing `GiftCookie` adds bonus time and counts as served, without
			// using an order or adding money.
			destination.GetComponent<BMCustomer>().AddTime(BMUserCareer.candyBonusTime);
			return true;
		}

		for (int i = 0; i < orderSize; i++)
		{
			if (destination.orders[i] != null)
			{
				BMFoodContainer orderContainer = destination.orders[i].GetComponent<BMFoodContainer>();
				
				// Only the first matching order is used: its price is added to the customer's
				// money, its slot is nulled and `doneOrders` goes up.
				if (holdContainer.CompareIngredients(orderContainer))
				{
					//Money
					destination.money += holdContainer.price;

					//Delete it
					destination.orders[i] = null;

					//Done the order
					destination.doneOrders++;

					return true;
				}
			}
		}

		return false;
	}
	
	//Plate Put - Compare with original order  
	private bool CheckIfIgnored(BMPlaceStore destination)
	{
		// Ignored items are compared in the relaxed mode that `CompareIngredients` takes with
		// `true`.
		if (destination.IgnoredObjectsWithState != null)
		{
			foreach (GameObject go in destination.IgnoredObjectsWithState)
			{
				BMFoodContainer invalidContainer = go.GetComponent<BMFoodContainer>();
				BMFoodContainer holdContainer = BMHoldObject.container.GetComponent<BMFoodContainer>();

				bool ignore = holdContainer.CompareIngredients(invalidContainer, true);

				if (ignore)
					return true;
			}
		}

		return false;
	}

	public bool PutOnPlate()
	{
		// Returns true when the held item was placed on or merged into the destination; false
		// leaves both objects as they were.
		BMPlaceStore destination = BMHoldObject.destination.GetComponent<BMPlaceStore>();

		if (CheckIfIgnored(destination))
			return false;

		if (destination.container == null)
		{	
			if (destination.requiredType.Length == 0)
			{
				//Nothing is required - anyone can enter
				destination.SetContainer(BMHoldObject.container);
				return true;
			}
			else
			{
				BMFoodContainer holdContainer = BMHoldObject.container.GetComponent<BMFoodContainer>();

				//If it's the first ingredient, we could verify if the state is correct
				bool hasState = false;
				// Strict comparison is used only when the item's state is listed; otherwise,
				// including when the list is empty, the relaxed mode is passed.
				bool tryPreviousState = true;
				for (int i = 0; i < destination.requiredState.Length; i++)
				{
					if (holdContainer.state == destination.requiredState[i]) //Contains
					{
						hasState = true;
						tryPreviousState = false;
						break;
					}
				}
				//No state required
				if (destination.requiredState.Length == 0)
				{
					hasState = true;
				}
				
				if (hasState)
				{
					// The first required type that matches accepts the item; `onlyRequired` picks
					// the stricter or the looser comparison.
					int iSize = destination.requiredType.Length;
					for (int i = 0; i < iSize; i++)
					{
						BMFoodContainer container = destination.requiredType[i].GetComponent<BMFoodContainer>();

						if (destination.onlyRequired)
						{					
							if (container.CompareIngredients(holdContainer, tryPreviousState))
							{
								destination.SetContainer(BMHoldObject.container);
								return true;
							}
						}
						else
						{
							if (container.CompareSimilarIngredients(holdContainer, tryPreviousState))
							{
								destination.SetContainer(BMHoldObject.container);
								return true;
							}
						}
					}
				}
			}
		}
		//Try to cook
		else if (destination.requiredType.Length == 0 || 
		         (destination.requiredType.Length != 0 && !destination.onlyRequired))
		{
			// Merging is refused on a plate that only allows its required types.
			BMFoodContainer destContainer = destination.container.GetComponent<BMFoodContainer>();
			BMFoodContainer holdContainer = BMHoldObject.container.GetComponent<BMFoodContainer>();
			
			// The plate's ingredients come first, then the held item's; for example, [A, B] and
			// [C] give [A, B, C] at `DesiredState`.
			int newLen = destContainer.ingredients.Length + holdContainer.ingredients.Length;
			
			GameObject tempGO = new GameObject();
			BMFoodContainer tempContainer = tempGO.AddComponent<BMFoodContainer>();
			tempContainer.ingredients = new BMIngredient[newLen];
			tempContainer.state = destination.DesiredState;
			
			for (int i = 0; i < newLen; i++)
			{
				if (i < destContainer.ingredients.Length)
				{
					tempContainer.ingredients[i] = destContainer.ingredients[i];
				}
				else
				{
					int iId = destContainer.ingredients.Length;
					tempContainer.ingredients[i] = holdContainer.ingredients[i - iId];
				}
			}
			
			GameObject dish = destination.menuCard.FindDish(tempContainer);
			// The temporary object exists only for the lookup and is destroyed whether or not a
			// dish is found.
			Destroy(tempGO);
			
			if (dish != null)
			{
				// On a match, both source objects are replaced by the combined dish; with no match
				// the held item goes back in `OnMouseUp`.
				Destroy(destination.container);
				Destroy(BMHoldObject.container);

				destination.SetContainer(dish);
				
				return true;
			}
		}

		return false;
	}

	public void SetWaiting(bool value)
	{
		// While false, `PutOnCustomer` refuses dishes and hovering highlights no orders.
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
		// True only while cooking is running; it is false both before cooking starts and after it
		// completes.
		return prepare;
	}
	
	public GameObject GetContainer()
	{
		return container;
	}
	
	public void SetMoney(float value)
	{
		// Overwrites the amount paid out when this money spot is tapped.
		money = value;
	}
	
	public float GetMoney()
	{
		return money;
	}

	public int GetDoneOrders()
	{
		// Counts orders served here since the last `Start` or `Reset`.
		return doneOrders;
	}
}
}
