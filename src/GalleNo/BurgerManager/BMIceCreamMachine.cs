/*
 * Runs an ice cream machine slot with the same three prepareValue bands as the frying pan. Below 1
 * the door closes and a making animation plays, from 1 the cone is ready and the door opens, and
 * at 2 the cone is swapped for a melted prefab and its price charged back. SetContainer picks
 * chocolate or vanilla for both the melt prefab and the animation. Unlike the frying pan, OpenDoor
 * and CloseDoor set the collider on every call, and Update toggles the animation together with the
 * collider. Between 1 and 2 prepareEndSound fades in, and a melting tutorial can start from 1.5.
 */
using UnityEngine;

namespace GalleNo.BurgerManager {
[RequireComponent(typeof(BoxCollider2D))]
public class BMIceCreamMachine : BMPlaceStore {
    public GameObject door;

    public SpriteRenderer light;
    public Sprite openDoor;
    public Sprite closeDoor;
    public GameObject meltChocolate;
    public GameObject meltVanilla;
    public AudioSource openDoorSound;
    public AudioSource closeDoorSound;
    public AudioSource burntPizzaSound;
    public AudioSource waitingBeep;

    public ParticleSystem whiteSmoke;
    public ParticleSystem burntSmoke;
    public GameObject makeAnim_White;
    public GameObject makeAnim_Black;

    BoxCollider2D boxCollider2D;

    bool burnt;
    SpriteRenderer doorSprite;
    Color lightColor;
    float lightTime;
    GameObject burntPizzaType;
    GameObject makeAnim;

    int burntSmokeLayer;
    ParticleSystemRenderer particleRenderer;

    /// <summary>
    /// The prepareValue at which the melting tutorial may start, halfway between ready (1) and
    /// melted (2).
    /// </summary>
    float MeltingPrepareValue = 1.5f;
    /// <summary>
    /// The peak volume prepareEndSound reaches as prepareValue reaches 2.
    /// </summary>
    float MeltingSoundVolume = 0.8f;

    public override void Start() {
        base.Start();

        boxCollider2D = gameObject.GetComponent<BoxCollider2D>();
        if (door != null) {
            doorSprite = door.GetComponent<SpriteRenderer>();
            doorSprite.sprite = closeDoor;
        }
        lightTime = 0;

        prepareSpeed = 1.0f / BMUserCareer.iceCreamMachinePrepareTime1;
        burnSpeed = 1.0f / BMUserCareer.iceCreamMachineMeltTime;

        if (burntSmoke != null) {
            burntSmoke.gameObject.SetActive(false);
            burntSmoke.transform.localPosition = Vector3.zero;
            particleRenderer = burntSmoke.GetComponent<ParticleSystemRenderer>();
            if (particleRenderer != null)
                burntSmokeLayer = particleRenderer.sortingOrder;
        }
        if (whiteSmoke != null)
            whiteSmoke.gameObject.SetActive(false);
    }

    /// <summary>
    /// The melt prefab and the animation are picked before base.SetContainer runs, and cones
    /// without chocolate count as vanilla. The melted clone from OnBurned also passes through here.
    /// </summary>
    public override void SetContainer(GameObject temp) {
        
        BMFoodContainer tempCon = temp.GetComponent<BMFoodContainer>();
        if (tempCon.FindIngredient(BMIngredient.IceCreamChocolate)) {
            burntPizzaType = meltChocolate;
            makeAnim = makeAnim_Black;
        } else {
            burntPizzaType = meltVanilla;
            makeAnim = makeAnim_White;
        }
        base.SetContainer(temp);
        RotateCone();
    }

    /// <summary>
    /// doorSprite is null-checked because door is optional; the collider is enabled on every call.
    /// </summary>
    void OpenDoor() {
        if (doorSprite != null)
            if (!doorSprite.sprite.Equals(openDoor)) {
                doorSprite.sprite = openDoor;
                if (openDoorSound != null)
                    openDoorSound.Play();
            }
        InteractingEnable(true);
    }

    /// <summary>
    /// Disables the collider on every call, so an empty machine takes no clicks unless OpenDoor
    /// runs in the same tick.
    /// </summary>
    void CloseDoor() {
        if (doorSprite != null) {
            if (!doorSprite.sprite.Equals(closeDoor)) {
                doorSprite.sprite = closeDoor;
                if (closeDoorSound != null)
                    closeDoorSound.Play();
            }
        }
        InteractingEnable(false);
    }
    void InteractingEnable(bool decision) {
        boxCollider2D.enabled = decision;
    }

    void OnTakeAway() {
        waitingBeep.Stop();
    }
    /// <summary>
    /// Same order as the frying pan: charge the old price, destroy the old container, set the
    /// zero-price clone, then mark the machine burnt.
    /// </summary>
    void OnBurned() {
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
        PlayWhiteSmokeAnim();
    }

    void OnReady() {
        PlayWhiteSmokeAnim();
        OpenDoor();
    }

    /// <summary>
    /// Starts only from inactive; the empty branch deactivates the smoke after its duration, which
    /// allows the next start.
    /// </summary>
    void PlayWhiteSmokeAnim() {
        if (whiteSmoke != null)
            if (!whiteSmoke.gameObject.activeSelf) {
                whiteSmoke.gameObject.SetActive(true);
                whiteSmoke.time = 0.0f;
                whiteSmoke.Play();
            }
    }

    /// <summary>
    /// Runs every frame rather than on the fixed step. The animation shows and the collider turns
    /// off while 0 &lt; prepareValue &lt; 1, and both flip back at 1. At exactly 0 nothing changes.
    /// </summary>
    public void Update() {
        if (makeAnim != null && makeAnim.activeSelf == true && prepareValue >= 1) {
            makeAnim.SetActive(false);
            boxCollider2D.enabled = true;
        } else
        if (makeAnim != null && makeAnim.activeSelf == false && prepareValue < 1 && prepareValue > 0) {
            makeAnim.SetActive(true);
            boxCollider2D.enabled = false;
        }
    }

    public override void FixedUpdate() {

        base.FixedUpdate();
        if (BMGameplayManager.pause) return;

        // Empty machine: stop the beep if it is still playing, set the light to white, open or
        // close the door through IsGoodType, and hide the burnt smoke.
        if (GetContainer() == null) {

            if (waitingBeep != null && waitingBeep.isPlaying) {
                OnTakeAway();
            }

            lightColor.a = 1;
            lightColor.r = 1;
            lightColor.g = 1;
            lightColor.b = 1;
            if (light != null) light.color = lightColor;

            if (BMHoldObject.destination != null) {
                if (BMHoldObject.destination.GetInstanceID() == this.gameObject.GetInstanceID()) {
                    if (IsGoodType())
                        OpenDoor();
                } else
                    CloseDoor();
            } else
                CloseDoor();

           if (burntSmoke != null) {
                burntSmoke.gameObject.SetActive(false);
                burntSmoke.transform.localPosition = Vector3.zero;
                burntSmoke.time = 0.0f;
            }

            if (whiteSmoke != null && whiteSmoke.time >= whiteSmoke.duration) {
                whiteSmoke.gameObject.SetActive(false);
                whiteSmoke.time = 0;
            }
        } else {
            if (!burnt) {
                // The light pulses as in the frying pan: alpha 0.5 to 1 at one pulse per second
                // while making, two green pulses per second when ready, and 0.3 to 0.8 in red when
                // melted. The light is skipped when none is assigned.
                if (prepareValue < 1) {
                    OnPreparing();
                    if (light != null) {
                        lightTime += Time.fixedDeltaTime * 3.1415f * 2.0f;
                        lightColor.a = 0.5f + (1.0f + Mathf.Sin(lightTime)) / 2.0f * 0.5f;
                        lightColor.r = 1;
                        lightColor.g = 1;
                        lightColor.b = 1;
                        light.color = lightColor;
                    }
                } else {
                    OnReady();
                    if (light != null) {
                        lightTime += Time.fixedDeltaTime * 3.1415f * 4.0f;
                        lightColor.a = 0.5f + (1.0f + Mathf.Sin(lightTime)) / 2.0f * 0.5f;
                        lightColor.r = 0;
                        lightColor.g = 1.0f;
                        lightColor.b = 0.4f;
                        light.color = lightColor;
                    }
                }
            } else {
                OpenDoor();
                if (light != null) {
                    lightTime += Time.fixedDeltaTime * 3.1415f * 2.0f;
                    lightColor.a = 0.3f + (1.0f + Mathf.Sin(lightTime)) / 2.0f * 0.5f;
                    lightColor.r = 1;
                    lightColor.g = 0.2f;
                    lightColor.b = 0.2f;
                    light.color = lightColor;
                }
            }
        }
        // While the player holds this machine's container, the burnt smoke follows it above the
        // held layer; otherwise it returns to the machine.
        if (burntSmoke != null && burntSmoke.gameObject.activeSelf) {
            if (BMHoldObject.container != null && GetContainer() != null
                && BMHoldObject.container.GetInstanceID() == GetContainer().GetInstanceID()) {
                    burntSmoke.transform.position = GetContainer().transform.position;
                    if (particleRenderer != null)
                        particleRenderer.sortingOrder = BMHoldObject.layer + 1;
                } else {
                    burntSmoke.transform.localPosition = Vector3.zero;
                    if (particleRenderer != null)
                        particleRenderer.sortingOrder = burntSmokeLayer;
                }
        }

        // Mathf.Lerp clamps t to 0..1, so the volume is 0 up to 1, 0.4 at 1.5, and 0.8 from 2 on.
        if (prepareEndSound != null)
            prepareEndSound.volume = Mathf.Lerp(0, MeltingSoundVolume, prepareValue - 1);
 
        // Starts in the window from 1.5 to below 2, while the tutorial is still flagged available.
        if (BMTutorial.available[BMTutorial.tutorial_IceMelting] && prepareValue >= MeltingPrepareValue && prepareValue<2) {
            BMTutorial.GetInstance().StartTutorial_IceMelting();
        }

        // Melts once on reaching 2; unlike the frying pan, no tutorial starts here.
        if (!burnt && prepareValue >= 2 &&
            burntPizzaType != null &&
            GetContainer().GetInstanceID() != burntPizzaType.GetInstanceID()) {
            OnBurned();
        } else
        if (burnt && prepareValue < 2)
            burnt = false;
    }

    /// <summary>
    /// Same acceptance rule as the frying pan's IsGoodType: only when empty, by required state
    /// first and then by required type.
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
    /// <summary>
    /// Tilts each placed cone by about 7.6 degrees around Z.
    /// </summary>
    void RotateCone() {
        container.transform.Rotate(new Vector3(0, 0, 7.617713f));
    }
}
}
