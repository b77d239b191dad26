/*
 * Runs an oven station with the same prepareValue bands as the deep fryer: below 1 baking, 1 up to
 * 2 ready, 2 or more burnt. Each physics tick, FixedUpdate drives the door sprite, a pulsing
 * light, the beep and smoke from that value. On burning it swaps the item for a zero-price burnt
 * copy, deducts the original price and may start the burn tutorial. Start sets both prepare and
 * burn speeds from career settings. Unlike the fryer it never toggles a collider, and its burnt
 * smoke follows the item while the item is held.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.BurgerManager
{
    public class BMOven : BMPlaceStore
    {
        public GameObject door;
        public SpriteRenderer light;
        public Sprite openDoor;
        public Sprite closeDoor;

        public GameObject burntRound;
        public GameObject burntSquare;

        public AudioSource openDoorSound;
        public AudioSource closeDoorSound;
        public AudioSource burntPizzaSound;
        public AudioSource waitingBeep;
        public ParticleSystem whiteSmoke;
        public ParticleSystem burntSmoke;

        /// <summary>
        /// Set once the item has been replaced by its burnt copy; cleared when prepareValue falls
        /// below 2.
        /// </summary>
        bool burnt = false;

        SpriteRenderer doorSprite;
        Color lightColor;
        /// <summary>
        /// Phase of the light pulse, advanced by 2π or 4π per second.
        /// </summary>
        float lightTime;

        /// <summary>
        /// Burnt prefab chosen in SetContainer.
        /// </summary>
        GameObject burntPizzaType;
        /// <summary>
        /// The smoke's authored sorting order, restored when the item is not held.
        /// </summary>
        int burntSmokeLayer;
        ParticleSystemRenderer particleRenderer;

        public override void Start()
        {
            base.Start();
            if (door != null)
            {
                doorSprite = door.GetComponent<SpriteRenderer>();
                doorSprite.sprite = closeDoor;
            }
            lightTime = 0;
            // Both speeds are reciprocals of configured times, e.g. a prepare time of 5 gives 0.2.
            prepareSpeed = 1 / BMUserCareer.ovenPrepareTime;
            burnSpeed = 1 / BMUserCareer.ovenBurntTime;

            if (burntSmoke != null)
            {
                burntSmoke.gameObject.SetActive(false);
                burntSmoke.transform.localPosition = Vector3.zero;
                particleRenderer = burntSmoke.GetComponent<ParticleSystemRenderer>();
                if (particleRenderer != null)
                {
                    burntSmokeLayer = particleRenderer.sortingOrder;
                }
            }
            if (whiteSmoke != null)
                whiteSmoke.gameObject.SetActive(false);
        }

        /// <summary>
        /// The round cake ingredient selects the round burnt prefab, and anything else selects the
        /// square one. This also reruns for the burnt copy installed on burning.
        /// </summary>
        public override void SetContainer(GameObject temp)
        {
            base.SetContainer(temp);
            RotatePizza();
            BMFoodContainer c = temp.GetComponent<BMFoodContainer>();
            if (c.FindIngredient(BMIngredient.CakeRound))
            {
                burntPizzaType = burntRound;
            }
            else
            {
                burntPizzaType = burntSquare;
            }
        }

        /// <summary>
        /// The sound plays only on the change of sprite, so repeated per-tick calls stay silent.
        /// </summary>
        void OpenDoor()
        {
            if (!doorSprite.sprite.Equals(openDoor))
            {
                doorSprite.sprite = openDoor;
                if (openDoorSound != null)
                {
                    openDoorSound.Play();
                }
            }
        }

        void CloseDoor()
        {
            if (!doorSprite.sprite.Equals(closeDoor))
            {
                doorSprite.sprite = closeDoor;
                if (closeDoorSound != null)
                {
                    closeDoorSound.Play();
                }
            }
        }

        public override void FixedUpdate()
        {
            // The base update runs even while paused; only the logic below is skipped.
            base.FixedUpdate();
            if (BMGameplayManager.pause)
            {
                return;
            }
            if (GetContainer() == null)
            {
                // With no item, a still-playing beep is stopped, which ends the ready signal after
                // pickup.
                if (waitingBeep != null && waitingBeep.isPlaying)
                {
                    waitingBeep.Stop();
                }

                lightColor.a = 1;
                lightColor.r = 1;
                lightColor.g = 1;
                lightColor.b = 1;

                light.color = lightColor;

                // The door opens only while the held item targets this oven and passes IsGoodType.
                // If it targets here but fails, the door is left as is.
                if (BMHoldObject.destination != null && BMHoldObject.destination.GetInstanceID() == gameObject.GetInstanceID())
                {
                    if (IsGoodType())
                    {
                        OpenDoor();
                    }
                }
                else
                {
                    CloseDoor();
                }
                
                if (burntSmoke != null)
                {
                    burntSmoke.gameObject.SetActive(false);
                    burntSmoke.transform.localPosition = Vector3.zero;
                    burntSmoke.time = 0;
                }
                // White smoke is hidden only after it has played its full duration, so a running
                // puff keeps showing after the item is removed.
                if (whiteSmoke != null && whiteSmoke.time >= whiteSmoke.duration)
                {
                    whiteSmoke.gameObject.SetActive(false);
                    whiteSmoke.time = 0;
                }
            }
            else
            {
                if (!burnt)
                {
                    if (prepareValue < 1)
                    {
                        CloseDoor();
                        // One sine cycle per second, with alpha between 0.5 and 1.0.
                        lightTime += Time.fixedDeltaTime * 3.1415f * 2;
                        lightColor.a = 0.5f + ((1 + Mathf.Sin(lightTime) )/ 2) * 0.5f;
                        lightColor.r = 1;
                        lightColor.g = 1;
                        lightColor.b = 1;
                        light.color = lightColor;
                    }
                    else
                    {
                        // Runs every tick while ready; the activeSelf and isPlaying guards start
                        // the smoke and beep only once.
                        if (whiteSmoke != null && !whiteSmoke.gameObject.activeSelf)
                        {
                            whiteSmoke.gameObject.SetActive(true);
                            whiteSmoke.time = 0;
                            whiteSmoke.Play();
                        }

                        if (waitingBeep != null && !waitingBeep.isPlaying)
                        {
                            waitingBeep.Play();
                        }
                        OpenDoor();
                        // Twice the pulse rate, tinted green.
                        lightTime += Time.fixedDeltaTime * 3.1415f * 4;
                        lightColor.a = 0.5f + ((1 + Mathf.Sin(lightTime) )/ 2) * 0.5f;
                        lightColor.r = 0;
                        lightColor.g = 1;
                        lightColor.b = 0.4f;
                        light.color = lightColor;
                    }
                }
                else
                {
                    OpenDoor();
                    lightTime += Time.fixedDeltaTime * 3.1415f * 2;
                    // Red pulse with alpha between 0.3 and 0.8.
                    lightColor.a = 0.3f + ((1 + Mathf.Sin(lightTime))/ 2) * 0.5f;
                    lightColor.r = 1;
                    lightColor.g = 0.2f;
                    lightColor.b = 0.2f;
                    light.color = lightColor;
                }
            }
            if (burntSmoke != null && burntSmoke.gameObject.activeSelf)
            {
                // While this item is being held, the smoke is moved to it each tick and drawn
                // above the held layer. Otherwise it returns to the oven's origin and its authored
                // order.
                if (BMHoldObject.container != null && GetContainer() != null && BMHoldObject.container.GetInstanceID() == GetContainer().GetInstanceID())
                {
                    burntSmoke.transform.position = GetContainer().transform.position;
                    if (particleRenderer != null)
                    {
                        particleRenderer.sortingOrder = BMHoldObject.layer + 1;
                    }
                }
                else
                {
                    burntSmoke.transform.localPosition = Vector3.zero;
                    if (particleRenderer != null)
                    {
                        particleRenderer.sortingOrder = burntSmokeLayer;
                    }
                }
            }

            // The burnt flag keeps this from firing on every tick after prepareValue reaches 2.
            if (!burnt && prepareValue >= 2f && burntPizzaType != null && GetContainer().GetInstanceID() != burntPizzaType.GetInstanceID())
            {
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
                GameObject burntPizzaNew = GameObject.Instantiate(burntPizzaType);
                // The price is read before the item is destroyed, and the burnt copy is given
                // price 0.
                BMGameplayManager.AddMoney(-GetContainer().GetComponent<BMFoodContainer>().price);
                burntPizzaNew.GetComponent<BMFoodContainer>().price = 0;

                GameObject.Destroy(GetContainer());
                // SetContainer rotates the copy and re-chooses burntPizzaType.
                SetContainer(burntPizzaNew);
                burnt = true;

                // The burn tutorial starts only while its availability flag is set.
                if (BMTutorial.available[BMTutorial.tutorialBurnPizza])
                {
                    BMTutorial.GetInstance().StartTutorial_BurnPizza();
                }
            }
            else if (burnt && prepareValue < 2f)
            {
                burnt = false;
            }
        }

        /// <summary>
        /// Relative rotations of -20° about Y and then 40° about X, applied on each SetContainer.
        /// </summary>
        void RotatePizza()
        {
            container.transform.Rotate(new Vector3(0, -20, 0));
            container.transform.Rotate(new Vector3(40, 0, 0));
        }

        /// <summary>
        /// Accepts only when empty. The held item's state must match requiredState, and an empty
        /// list accepts any state. The method returns true at the first requiredType prefab that
        /// matches by CompareIngredients when onlyRequired is set, or by CompareSimilarIngredients
        /// otherwise.
        /// </summary>
        bool IsGoodType()
        {
            if (GetContainer() == null)
            {
                BMFoodContainer foodContainerHoldObject = BMHoldObject.container.GetComponent<BMFoodContainer>();
                bool state = false;
                bool style = true;
                for (int iState = 0; iState < requiredState.Length; iState++)
                {
                    if (foodContainerHoldObject.state == requiredState[iState])
                    {
                        state = true;
                        // style is passed on as false when a required state matched and true when
                        // requiredState is empty.
                        style = false;
                        break;
                    }
                }
                if (requiredState.Length == 0)
                {
                    state = true;
                }
                if (state)
                {
                    for (int iType = 0, l = requiredType.Length; iType < l; iType++)
                    {
                        BMFoodContainer foodContainer = requiredType[iType].GetComponent<BMFoodContainer>();
                        if (onlyRequired)
                        {
                            if (foodContainer.CompareIngredients(foodContainerHoldObject, style))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (foodContainer.CompareSimilarIngredients(foodContainerHoldObject, style))
                            {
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
