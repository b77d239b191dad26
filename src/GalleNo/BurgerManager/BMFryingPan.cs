/*
 * Runs one frying pan slot that reads the base prepareValue in three bands: below 1 the food is
 * preparing, from 1 to below 2 it is ready, and at 2 or more it burns. For each band FixedUpdate
 * drives the door sprite, the collider, the smoke, the sounds and a pulsing light. On reaching 2
 * the food is swapped for a burnt prefab chosen in SetContainer, and its price is charged back.
 * While the pan is empty, the door opens only for a held item that IsGoodType accepts. At frying
 * pan level 3 or higher, OnReady parks the destination list when every destination is full, and
 * OnTakeAway or the empty branch puts it back.
 */
using UnityEngine;
using System.Linq;

namespace GalleNo.BurgerManager {
[RequireComponent(typeof(BoxCollider2D))]
public class BMFryingPan : BMPlaceStore {
    public GameObject burntFryingPanBacon;
    public GameObject burntFryingPanBurger;
    public GameObject burntFryingPanPoultry;
    public AudioSource openDoorSound;
    public AudioSource closeDoorSound;
    public AudioSource burntPizzaSound;
    public AudioSource waitingBeep;

    public GameObject door;

    public SpriteRenderer light;
    public Sprite openDoor;
    public Sprite closeDoor;
    public ParticleSystem whiteSmoke;
    public ParticleSystem burntSmoke;

    /// <summary>
    /// Toggled to let or stop the player clicking the pan; RequireComponent makes sure it exists.
    /// </summary>
    BoxCollider2D boxCollider2D;

    /// <summary>
    /// Set by OnBurned and cleared once prepareValue drops below 2, so the burn swap runs once each
    /// time 2 is crossed.
    /// </summary>
    bool burnt;
    SpriteRenderer doorSprite;
    Color lightColor;
    /// <summary>
    /// Phase of the light's sine pulse, advanced every tick; adding 2π per second of fixed time
    /// gives one pulse per second.
    /// </summary>
    float lightTime;
    /// <summary>
    /// Prefab cloned on burn, picked from the current food's ingredients in SetContainer.
    /// </summary>
    GameObject burntPizzaType;

    /// <summary>
    /// Sorting order the burnt smoke had at Start, restored when the smoke stops following a held
    /// container.
    /// </summary>
    int burntSmokeLayer;
    ParticleSystemRenderer particleRenderer;

    /// <summary>
    /// Holds destPlaceStore while every destination is full, so auto-put has nowhere to go; it is
    /// copied back once the food leaves.
    /// </summary>
    System.Collections.Generic.List<GameObject> helperTmpDestPlaces;

    public override void Start() {
        base.Start();

        boxCollider2D = gameObject.GetComponent<BoxCollider2D>();
        if (door != null) {
            doorSprite = door.GetComponent<SpriteRenderer>();
            doorSprite.sprite = closeDoor;
        }
        lightTime = 0;

        // Speeds are reciprocals of the career times, so a time of 10 gives 0.1.
        prepareSpeed = 1.0f / BMUserCareer.fryingPanPrepareTime;
        burnSpeed = 1.0f / BMUserCareer.fryingPanBurntTime;

        if (burntSmoke != null) {
            burntSmoke.gameObject.SetActive(false);
            particleRenderer = burntSmoke.GetComponent<ParticleSystemRenderer>();
            if (particleRenderer != null)
                burntSmokeLayer = particleRenderer.sortingOrder;
        }
        if (whiteSmoke != null)
            whiteSmoke.gameObject.SetActive(false);
    }

    /// <summary>
    /// Bacon is checked before beef and anything else counts as poultry, so food holding both bacon
    /// and beef burns into the bacon prefab. The burnt clone from OnBurned also passes through
    /// here, which rotates it and picks the burnt type again.
    /// </summary>
    public override void SetContainer(GameObject temp) {
        base.SetContainer(temp);
        RotatePizza();
        BMFoodContainer tempCont = temp.GetComponent<BMFoodContainer>();
        if (tempCont.FindIngredient(BMIngredient.BaconForBurger))
            burntPizzaType = burntFryingPanBacon;
        else
        if (tempCont.FindIngredient(BMIngredient.Beef))
            burntPizzaType = burntFryingPanBurger;
        else
            burntPizzaType = burntFryingPanPoultry;
    }

    /// <summary>
    /// The sound plays and the collider is enabled only when the sprite changes to open, so calling
    /// this every tick stays silent.
    /// </summary>
    void OpenDoor() {
        if (!doorSprite.sprite.Equals(openDoor)) {
            doorSprite.sprite = openDoor;
            if (openDoorSound != null)
                openDoorSound.Play();
            
            InteractingEnable(true);
        }
    }

    /// <summary>
    /// Unlike OpenDoor this leaves the collider alone; OnPreparing is what turns it off.
    /// </summary>
    void CloseDoor() {
        if (!doorSprite.sprite.Equals(closeDoor)) {
            doorSprite.sprite = closeDoor;
            if (closeDoorSound != null)
                closeDoorSound.Play();
        }
    }
    void InteractingEnable(bool decision) {
        boxCollider2D.enabled = decision;
    }

    /// <summary>
    /// Resets the effects after ready food leaves, turns auto-put back on and, at level 3 or
    /// higher, restores the destination list parked by OnReady.
    /// </summary>
    void OnTakeAway() {
        if (whiteSmoke.isPlaying)
            whiteSmoke.Stop();
        InteractingEnable(true);
        if (waitingBeep != null)
            waitingBeep.Stop();
        if (whiteSmoke != null)
            whiteSmoke.gameObject.SetActive(false);
        if (burntPizzaSound != null)
            burntPizzaSound.Stop();

        TurnAutoPut(true);
        if (BMUserCareer.equipment[BMEquipmentParam.eFryingPanNum].GetCurrentLevel() >= 3
            && helperTmpDestPlaces != null) {
            destPlaceStore = helperTmpDestPlaces.ToArray();
        }
    }
    /// <summary>
    /// Below level 3 this class never changes auto-put.
    /// </summary>
    void TurnAutoPut(bool decision) {
        if (BMUserCareer.equipment[BMEquipmentParam.eFryingPanNum].GetCurrentLevel() >= 3) {
            autoPutOnDestPlace = decision;
        }
    }
    /// <summary>
    /// Order matters here: the price is read from the old container before it is destroyed, and the
    /// clone's price is zeroed. Setting burnt last stops FixedUpdate from cloning again on the next
    /// tick.
    /// </summary>
    void OnBurned() {
        if (whiteSmoke != null && whiteSmoke.isPlaying)
            whiteSmoke.Stop();
        if (waitingBeep != null)
            waitingBeep.Stop();
        if (burntPizzaSound != null)
            burntPizzaSound.Play();

        if (burntSmoke != null) {
            burntSmoke.gameObject.SetActive(true);
            burntSmoke.transform.localPosition = Vector3.zero;
            burntSmoke.time = 0.0f;
            burntSmoke.Play();
            if (particleRenderer != null)
                particleRenderer.sortingOrder = burntSmokeLayer;
        }
        GameObject temp = Instantiate(burntPizzaType);
        BMGameplayManager.AddMoney(-GetContainer().GetComponent<BMFoodContainer>().price);
        temp.GetComponent<BMFoodContainer>().price = 0;
        Destroy(GetContainer());
        SetContainer(temp);
        burnt = true;
    }
    void OnPreparing() {
        CloseDoor();
        InteractingEnable(false);
        whiteSmoke.gameObject.SetActive(false);
    }
    void StartParticle(ParticleSystem particles) {
        if (!particles.isPlaying) {
            particles.gameObject.SetActive(true);
            particles.time = 0.0f;
            particles.Play();
        }
    }
    /// <summary>
    /// If every destination already holds a container, auto-put is paused and the list is moved
    /// into helperTmpDestPlaces. The emptied array then fails the Length check, so later ticks
    /// don't overwrite the stash.
    /// </summary>
    void OnReady() {
        if (destPlaceStore.Length > 0) {
            if (!destPlaceStore.Any(x => x.GetComponent<BMPlaceStore>().GetContainer() == null)) {
                TurnAutoPut(false);
                helperTmpDestPlaces = new System.Collections.Generic.List<GameObject>();
                helperTmpDestPlaces.AddRange(destPlaceStore);
                destPlaceStore = new GameObject[0];
            }
        }

        // The smoke restarts only while it is inactive, so calling this every tick doesn't reset
        // it.
        if (whiteSmoke != null) {
            if (!whiteSmoke.gameObject.activeSelf) {
                whiteSmoke.gameObject.SetActive(true);
                whiteSmoke.time = 0.0f;
                whiteSmoke.Play();
            }
        }
    
        if (waitingBeep != null)
            if (!waitingBeep.isPlaying)
                waitingBeep.Play();

        InteractingEnable(true);
        OpenDoor();
    }

    /// <summary>
    /// The base update runs first, even while paused; everything after it is skipped during a
    /// pause.
    /// </summary>
    public override void FixedUpdate() {
        base.FixedUpdate();
        if (BMGameplayManager.pause) return;

        // Empty pan: restore auto-put and the destinations, reset the light to white and clear the
        // burn effects.
        if (GetContainer() == null) {
            TurnAutoPut(true);
            if (BMUserCareer.equipment[BMEquipmentParam.eFryingPanNum].GetCurrentLevel() >= 3
                && helperTmpDestPlaces!=null) {
                destPlaceStore = helperTmpDestPlaces.ToArray();
            }
            InteractingEnable(true);
            if (whiteSmoke != null)
                whiteSmoke.Stop();

            // A prepareValue still in the ready band with no container means the ready food was
            // just taken.
            if (prepareValue >= 1 && prepareValue < 2) {
                OnTakeAway();
            }

            lightColor.a = 1;
            lightColor.r = 1;
            lightColor.g = 1;
            lightColor.b = 1;
            light.color = lightColor;

            // Opens only when the held item is headed to this pan and passes IsGoodType; a held
            // item headed elsewhere, or none at all, closes the door.
            if (BMHoldObject.destination != null) {
                if (BMHoldObject.destination.GetInstanceID() == this.gameObject.GetInstanceID()) {
                    if (IsGoodType())
                        OpenDoor();
                } else
                    CloseDoor();
            } else
                CloseDoor();

            if (burntSmoke != null) {
                burntSmoke.Stop();
                burntSmoke.gameObject.SetActive(false);
                burntSmoke.transform.localPosition = Vector3.zero;
                burntSmoke.time = 0.0f;
            }
            if (burntPizzaSound != null)
                burntPizzaSound.Stop();
            // White smoke is hidden once it has run its full duration.
            if (whiteSmoke != null && whiteSmoke.time >= whiteSmoke.duration) {
                whiteSmoke.gameObject.SetActive(false);
                whiteSmoke.time = 0;
            }
        } else {
            if (!burnt) {
                // Alpha is 0.5 + (1 + sin)/4, so it stays between 0.5 and 1; at 2π per second that
                // is one white pulse per second.
                if (prepareValue < 1) {
                    OnPreparing();
                    lightTime += Time.fixedDeltaTime * 3.1415f * 2.0f;
                    lightColor.a = 0.5f + (1.0f + Mathf.Sin(lightTime)) / 2.0f * 0.5f;
                    lightColor.r = 1;
                    lightColor.g = 1;
                    lightColor.b = 1;
                    light.color = lightColor;
                } else {
                    // Ready: the same alpha range at twice the rate (4π), tinted green (0, 1,
                    // 0.4).
                    OnReady();
                    lightTime += Time.fixedDeltaTime * 3.1415f * 4.0f;
                    lightColor.a = 0.5f + (1.0f + Mathf.Sin(lightTime)) / 2.0f * 0.5f;
                    lightColor.r = 0;
                    lightColor.g = 1.0f;
                    lightColor.b = 0.4f;
                    light.color = lightColor;
                }
            } else {
                // Burnt: alpha runs from 0.3 to 0.8 at one reddish (1, 0.2, 0.2) pulse per second.
                OpenDoor();
                lightTime += Time.fixedDeltaTime * 3.1415f * 2.0f;
                lightColor.a = 0.3f + (1.0f + Mathf.Sin(lightTime)) / 2.0f * 0.5f;
                lightColor.r = 1;
                lightColor.g = 0.2f;
                lightColor.b = 0.2f;
                light.color = lightColor;
            }
        }
        // While the player holds this pan's container, the burnt smoke follows it and draws one
        // order above the held layer; otherwise it returns to the pan.
        if (burntSmoke != null && burntSmoke.gameObject.activeSelf) {
            if (BMHoldObject.container != null && GetContainer() != null
                && BMHoldObject.container.GetInstanceID() == GetContainer().GetInstanceID()) {
                burntSmoke.transform.position = GetContainer().transform.position;
                if (particleRenderer != null)
                    particleRenderer.sortingOrder = BMHoldObject.layer + 1;
            }
            else {
                    burntSmoke.transform.localPosition = Vector3.zero;
                    if (particleRenderer != null)
                        particleRenderer.sortingOrder = burntSmokeLayer;
            }

        }

        // Burns once on reaching 2; the tutorial starts only while it is still flagged available.
        if (!burnt && prepareValue >= 2 &&
            burntPizzaType != null &&
            GetContainer().GetInstanceID() != burntPizzaType.GetInstanceID()) {
            OnBurned();
            if (BMTutorial.available[BMTutorial.tutorialBurnPizza])
                BMTutorial.GetInstance().StartTutorial_BurnPizza();
        } else
        if (burnt && prepareValue < 2)
            burnt = false;
    }
    /// <summary>
    /// Each call turns the container -20 degrees on Y, then 40 on X, in that order.
    /// </summary>
    void RotatePizza() {
        container.transform.Rotate(new Vector3(0,-20,0));
        container.transform.Rotate(new Vector3(40,0,0));
    }
    /// <summary>
    /// Accepts only while empty. A state listed in requiredState sets adaptive to false, an empty
    /// list accepts any state with adaptive true, and an unlisted state is rejected. The held food
    /// must then match one requiredType: exactly when onlyRequired is set, otherwise by similar
    /// ingredients. Expects BMHoldObject.container to be set.
    /// </summary>
    bool IsGoodType() {
        if (GetContainer() == null) {
            BMFoodContainer temp = BMHoldObject.container.GetComponent<BMFoodContainer>();
            bool decision = false;
            bool adaptive = true;
            for (int i = 0; i < requiredState.Length; i++) {
                if (temp.state == requiredState[i]) {
                    decision = true;
                    adaptive = false;
                    break;
                }
            }
            if (requiredState.Length == 0) {
                decision = true;
                adaptive = true;
            }
            if (decision) {
                int n = requiredType.Length;
                for (int i = 0; i < n; i++) {
                    BMFoodContainer cont = requiredType[i].GetComponent<BMFoodContainer>();
                    if (onlyRequired) {
                        if (cont.CompareIngredients(temp, adaptive))
                            return true;
                    } else {
                        if (cont.CompareSimilarIngredients(temp, adaptive))
                            return true;
                    }
                }
            }
        }
        return false;
    }
}
}
