/*
 * Runs a deep fryer station that cooks the item placed in it. Each physics tick, FixedUpdate
 * drives the door sprite, a pulsing light, sounds and smoke from prepareValue, read as three
 * bands: below 1 cooking, 1 up to 2 ready, 2 or more burnt. It calls OnPreparing, OnReady or
 * OnBurned and tints the light white, green or red. Burning swaps the item for a zero-price burnt
 * copy and deducts the original price. The collider is off while cooking and back on when ready,
 * burnt or empty. Auto-delivery of ready food is paused if every destination is full when the item
 * burns.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

namespace GalleNo.BurgerManager
{
    [ RequireComponent (typeof(BoxCollider2D))]
    public class BMDeepFryer : BMPlaceStore
	{
		public GameObject door;
		public SpriteRenderer light;
		public Sprite openDoor;
		public Sprite closeDoor;
        
        public GameObject burntOnionRings;
        public GameObject burntFries;
        public GameObject burntHotWings;
        public GameObject burntNuggets;


		public AudioSource openDoorSound;
		public AudioSource closeDoorSound;
		public AudioSource burntPizzaSound;
		public AudioSource waitingBeep;
        public ParticleSystem whiteSmoke;
        public ParticleSystem burntSmoke;

		/// <summary>
		/// Set once the item has been swapped for its burnt copy, so the swap happens a single
		/// time. It is cleared when prepareValue drops back below 2.
		/// </summary>
		bool burnt = false;

		SpriteRenderer doorSprite;
		Color lightColor;
		/// <summary>
		/// Phase of the light pulse, advanced by 2π per second while cooking or burnt and by 4π per
		/// second while ready.
		/// </summary>
		float lightTime;

        /// <summary>
        /// Prefab instantiated on burning, chosen in SetContainer from the placed item's
        /// ingredients.
        /// </summary>
        GameObject burntPizzaType;
        /// <summary>
        /// The smoke's authored sorting order, restored whenever the burnt item is not being held.
        /// </summary>
        int burntSmokeLayer;
        ParticleSystemRenderer particleRenderer;

        BoxCollider2D boxCollider2D;

        /// <summary>
        /// Destinations stashed by OnBurned while auto-delivery is off; OnTakeAway copies them back
        /// into destPlaceStore.
        /// </summary>
        private List<GameObject> helperTmpDestPlaces;

        public override void Start ()
		{
			base.Start();
            boxCollider2D = gameObject.GetComponent<BoxCollider2D>();
            if (door != null) {
				doorSprite = door.GetComponent<SpriteRenderer>();
				doorSprite.sprite = closeDoor;
			}
			lightTime = 0;
			// Reciprocal of the configured burn time, e.g. a time of 10 gives 0.1. prepareSpeed is
			// not set here; BMDeepFryerUpgradeManager assigns it.
			burnSpeed = 1 / BMUserCareer.deepFryerBurnTime;

			if (burntSmoke != null) {
				burntSmoke.gameObject.SetActive(false);
                particleRenderer = burntSmoke.GetComponent<ParticleSystemRenderer>();
                if (particleRenderer != null)
                {
                    burntSmokeLayer = particleRenderer.sortingOrder;
                }
			}
			if (whiteSmoke != null) {
				whiteSmoke.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Picks the burnt prefab by ingredient in priority order: onion rings, fries, hot wings.
		/// Anything else, including an item with none of these, falls back to nuggets. This also
		/// runs when OnBurned installs the burnt copy, so burntPizzaType is re-chosen from that
		/// copy's ingredients.
		/// </summary>
		public override void SetContainer (GameObject temp)
		{
			base.SetContainer(temp);
            RotatePizza();
            BMFoodContainer c = temp.GetComponent<BMFoodContainer>();
            if (c.FindIngredient(BMIngredient.OnionRings))
            {
                burntPizzaType = burntOnionRings;
            }
            else if (c.FindIngredient(BMIngredient.Fries))
            {
                burntPizzaType = burntFries;
            }
            else if (c.FindIngredient(BMIngredient.HotWings))
            {
                burntPizzaType = burntHotWings;
            }
            else
            {
                burntPizzaType = burntNuggets;
            }
        }

		/// <summary>
		/// Sound and collider re-enable happen only on the change from another sprite, so calling
		/// this every tick does nothing after the first call.
		/// </summary>
		void OpenDoor ()
		{
			if (!doorSprite.sprite.Equals (openDoor)) {
				doorSprite.sprite = openDoor;
				if (openDoorSound != null) {
					openDoorSound.Play ();
				}
                InteractingEnable(true);
            }
		}

		void CloseDoor ()
		{
			if (!doorSprite.sprite.Equals (closeDoor)) {
				doorSprite.sprite = closeDoor;
				if (closeDoorSound != null) {
					closeDoorSound.Play ();
				}
			}
		}



        /// <summary>
        /// FixedUpdate calls this when the station is empty while the ready beep still plays, which
        /// means the ready item was just removed. It stops the ready effects, turns auto-delivery
        /// back on and restores any stashed destinations.
        /// </summary>
        void OnTakeAway()
        {
            Debug.Log("Fries on take away");
            if (whiteSmoke.isPlaying)
                whiteSmoke.Stop();
            InteractingEnable(true);
            waitingBeep.Stop();
            TurnAutoPut(true);
            if (helperTmpDestPlaces != null)
            {
                destPlaceStore = helperTmpDestPlaces.ToArray();
            }
        }

        void TurnAutoPut(bool decision)
        {
            autoPutOnDestPlace = decision;
        }

        void OnBurned()
        {
            Debug.Log("Fries on burned");
            if (waitingBeep != null)
            {
                waitingBeep.Stop();
            }
            if (burntPizzaSound != null)
            {
                burntPizzaSound.Play();
            }
            if (burntSmoke != null)
            {
                burntSmoke.gameObject.SetActive(true);
                burntSmoke.transform.localPosition = Vector3.zero;
                burntSmoke.time = 0;
                burntSmoke.Play();
                if (particleRenderer != null)
                {
                    particleRenderer.sortingOrder = burntSmokeLayer;
                }
            }

            // The price is read from the current item before it is destroyed, and the
            // replacement's price is forced to 0.
            GameObject burntPizzaNew = GameObject.Instantiate(burntPizzaType);
            BMGameplayManager.AddMoney(-GetContainer().GetComponent<BMFoodContainer>().price);
            burntPizzaNew.GetComponent<BMFoodContainer>().price = 0;

            GameObject.Destroy(GetContainer());
            // Going through SetContainer rotates the new item and re-chooses burntPizzaType, as
            // for any placed item.
            SetContainer(burntPizzaNew);
            InteractingEnable(true);
            burnt = true;

            // If every destination already holds something, auto-delivery is switched off and the
            // list is stashed and emptied. For example, with two destinations that are both full,
            // destPlaceStore becomes empty until OnTakeAway restores it.
            if(destPlaceStore.Length > 0)
            {
                if (!destPlaceStore.Any(x => x.GetComponent<BMPlaceStore>().GetContainer() == null))
                {
                    TurnAutoPut(false);
                    helperTmpDestPlaces = new List<GameObject>();
                    helperTmpDestPlaces.AddRange(destPlaceStore);
                    destPlaceStore = new GameObject[0];
                }
            }

        }

        /// <summary>
        /// Runs every tick while cooking. It disables the collider, which OnReady, OnTakeAway or an
        /// empty station turn back on.
        /// </summary>
        void OnPreparing()
        {
            CloseDoor();
            StartParticle(burntSmoke);
            InteractingEnable(false);
            Debug.Log("Fries on preparing");
		}


		/// <summary>
		/// Runs every tick while the item is ready. The activeSelf and isPlaying guards make the
		/// smoke and beep start only once per ready period.
		/// </summary>
		void OnReady()
		{
            Debug.Log("Fries ready");
            if (whiteSmoke != null && !whiteSmoke.gameObject.activeSelf)
            {
                whiteSmoke.gameObject.SetActive(true);
                whiteSmoke.time = 0;
                whiteSmoke.Play();
            }

            if (waitingBeep != null && !waitingBeep.isPlaying)
            {
                waitingBeep.Play();
                StartParticle(whiteSmoke);
                InteractingEnable(true);
            }
            OpenDoor();
            InteractingEnable(true);

        }

        /// <summary>
        /// Delivery is attempted only in the ready band 1 ≤ prepareValue &lt; 2, never while
        /// cooking or once burnt.
        /// </summary>
        void AutoPutWhenSpaceAvailable()
        {
            if (GetContainer() && prepareValue >= 1 && prepareValue < 2)
            {
                Debug.LogFormat("Try to auto put fries");
                AutoPutOnDestPlace();
            }
        }

		public override void FixedUpdate ()
		{
			// The base update runs before the pause check, so base logic still runs while paused
			// and only the code below is skipped.
			base.FixedUpdate();

            if (BMGameplayManager.pause)
            {
                return;
            }

            if (autoPutOnDestPlace)
            {
                AutoPutWhenSpaceAvailable();
            }


			if (GetContainer() == null)
            {
                InteractingEnable(true);
                // A playing beep with no item means the ready item has just been taken.
                if (waitingBeep != null && waitingBeep.isPlaying) {

                    OnTakeAway();
                }

                lightColor.a = 1;
				lightColor.r = 1;
				lightColor.g = 1;
				lightColor.b = 1;

				light.color = lightColor;

				// The door opens only while the held item targets this station and passes
				// IsGoodType. If the item targets here but fails the check, the door keeps its
				// current sprite.
				if (BMHoldObject.destination != null && BMHoldObject.destination.GetInstanceID () == gameObject.GetInstanceID ()) {
					if (IsGoodType ()) {
						OpenDoor ();
					}
				} else {
					CloseDoor ();
				}

				if (burntSmoke != null) {
                    burntSmoke.gameObject.SetActive(false);
					burntSmoke.time = 0;
				}
				if (whiteSmoke != null) {
                    whiteSmoke.gameObject.SetActive(false);
                    whiteSmoke.time = 0;
				}
			} else {
				if (!burnt) {
					if (prepareValue < 1) {
                        OnPreparing();
						// Adding 2π per second makes the sine complete one cycle per second. Alpha
						// then swings between 0.5 and 1.0; for example, sin = 0 gives 0.75.
						lightTime += Time.fixedDeltaTime * 3.1415f * 2;
						lightColor.a = 0.5f + ((1 + Mathf.Sin(lightTime) )/ 2) * 0.5f;
						lightColor.r = 1;
						lightColor.g = 1;
						lightColor.b = 1;
						light.color = lightColor;
					} else {
                        OnReady();
                        // Twice the pulse rate, tinted green.
                        lightTime += Time.fixedDeltaTime * 3.1415f * 4;
						lightColor.a = 0.5f + ((1 + Mathf.Sin(lightTime) )/ 2) * 0.5f;
						lightColor.r = 0;
						lightColor.g = 1;
						lightColor.b = 0.4f;
						light.color = lightColor;
					}
				} else {
					OpenDoor ();
					lightTime += Time.fixedDeltaTime * 3.1415f * 2;
					// Red pulse with alpha between 0.3 and 0.8.
					lightColor.a = 0.3f + ((1 + Mathf.Sin(lightTime))/ 2) * 0.5f;
					lightColor.r = 1;
					lightColor.g = 0.2f;
					lightColor.b = 0.2f;
					light.color = lightColor;
				}
			}
			if (burntSmoke != null && burntSmoke.gameObject.activeSelf) {
				// While this burnt item is being held, the smoke draws one sorting step above the
				// held layer; otherwise it uses its authored order.
				if (BMHoldObject.container != null && GetContainer () != null && BMHoldObject.container.GetInstanceID () == GetContainer ().GetInstanceID ()) {
                    if (particleRenderer != null)
                    {
                        particleRenderer.sortingOrder = BMHoldObject.layer + 1;
                    }
                } else {
                    if (particleRenderer != null)
                    {
                        particleRenderer.sortingOrder = burntSmokeLayer;
                    }
                }
			}

			// The burnt flag stops this from firing again on later ticks. The flag resets only
			// after prepareValue falls below 2, which lets the next item burn.
			if (!burnt && prepareValue >= 2f && burntPizzaType != null && GetContainer ().GetInstanceID () != burntPizzaType.GetInstanceID ())
            {

                OnBurned();
			} else if (burnt && prepareValue < 2f) {
				burnt = false;
			}

            if (container != null)
            {
                
                BMFoodContainer foodCont = container.GetComponent<BMFoodContainer>();
                // Burnt items are drawn 150 sorting steps above the station's layer and pushed to
                // z = 5.
                if (foodCont.FindIngredient(BMIngredient.BurntDeepFryierFries) || foodCont.FindIngredient(BMIngredient.BurntDeepFryierHotWings)
                    || foodCont.FindIngredient(BMIngredient.BurntDeepFryierNuggets) || foodCont.FindIngredient(BMIngredient.BurntDeepFryierOnionRings))
                {
                    container.GetComponent<SpriteRenderer>().sortingOrder = layer + 150;
                    container.transform.localPosition = new Vector3(container.transform.localPosition.x, container.transform.localPosition.y, 5);
                }
            }
        }

        /// <summary>
        /// The BoxCollider2D always exists because of RequireComponent.
        /// </summary>
        private void InteractingEnable(bool decision)
        {
            boxCollider2D.enabled = decision;
        }

        /// <summary>
        /// Restarts from time 0 only if the effect is not already playing, so repeated calls each
        /// tick do not reset it.
        /// </summary>
        void StartParticle(ParticleSystem particles)
        {
            if (!particles.isPlaying)
            {
                particles.gameObject.SetActive(true);
                particles.time = 0;
                particles.Play();
            }
            
        }

        /// <summary>
        /// Two relative rotations, -20° about Y and then 40° about X, applied on every
        /// SetContainer.
        /// </summary>
        void RotatePizza()
		{
			container.transform.Rotate (new Vector3 (0, -20, 0));
			container.transform.Rotate (new Vector3 (40, 0, 0));
		}

		/// <summary>
		/// Only an empty station can accept an item. The held item's state is checked against
		/// requiredState, where an empty list accepts any state. The method then returns true at
		/// the first requiredType prefab that matches: by CompareIngredients when onlyRequired is
		/// set, otherwise by CompareSimilarIngredients.
		/// </summary>
		bool IsGoodType ()
		{
			if (GetContainer () == null) {
				BMFoodContainer foodContainerHoldObject = BMHoldObject.container.GetComponent<BMFoodContainer> ();

				bool state = false;
				bool style = true;
				for (int iState = 0; iState < requiredState.Length; iState++) {
					if (foodContainerHoldObject.state == requiredState [iState]) {
						state = true;
						// style goes to the comparison: false when a required state matched, true
						// when requiredState is empty.
						style = false;
						break;
					}
				}
				if (requiredState.Length == 0) {
					state = true;
				}
				if (state) {
					for (int iType = 0, l = requiredType.Length; iType < l; iType++) {
						BMFoodContainer foodContainer = requiredType [iType].GetComponent<BMFoodContainer> ();
						if (onlyRequired) {
							if (foodContainer.CompareIngredients (foodContainerHoldObject, style)) {
								return true;
							}
						} else {
							if (foodContainer.CompareSimilarIngredients (foodContainerHoldObject, style)) {
								return true;
							}
						}
					}
				}
			}
			return false;
		}
	}
}
