/*
 * Runs a frying pan station on top of the inherited place-store logic, driven by the prepare
 * value: below 1 the food is cooking, from 1 it is ready, and at 2 it burns. FixedUpdate checks
 * each tick whether a container is present and which phase it is in, then sets the door sprite,
 * collider, smoke, sounds and a pulsing light colour to match. Burning swaps the cooked container
 * for a matching burnt prefab and deducts its price from the money. At frying pan level 3 or
 * higher, the pan auto-places finished food on destination places, and suspends this while every
 * destination is full.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

namespace GalleNo.BreakfastManager
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class FryingPanDevice : BMPlaceStore
    {
        public GameObject DoorObject;
        public SpriteRenderer Light;
        public Sprite SpriteOpenDoor;
        public Sprite SpriteCloseDoor;
        public GameObject BurntFriedEgg;
        public GameObject BurntFriedPancake;
        public GameObject BurntFriedSausage;

        public AudioSource SoundOpenDoor;
        public AudioSource SoundCloseDoor;
        public AudioSource SoundBurnt;
        public AudioSource SoundWaitingBeep;

        public ParticleSystem SmokeWhite;
        public ParticleSystem SmokeBurnt;

        /// <summary>
        /// Set when the container has been replaced by burnt food; cleared once the prepare value
        /// drops back under 2.
        /// </summary>
        private bool IsBurnt;
        private SpriteRenderer Renderer;
        /// <summary>
        /// Colour written to the light each tick; its alpha pulses with the sine of LightTime.
        /// </summary>
        private Color LightColor;
        /// <summary>
        /// Phase fed to the sine pulse. It advances by 2π per second (one pulse a second) while
        /// cooking or burnt, and twice as fast while ready.
        /// </summary>
        private float LightTime;
        /// <summary>
        /// Burnt prefab chosen in SetContainer from the ingredient of the food placed.
        /// </summary>
        private GameObject BurntObject;
        /// <summary>
        /// Sorting order the burnt smoke had at Start. It is restored whenever the smoke is not
        /// following held food.
        /// </summary>
        private int BurntSmokeLayer;
        private ParticleSystemRenderer ParticleRenderer;

        private BoxCollider2D BoxCollider;

        /// <summary>
        /// Destination places set aside by OnReady when all of them were full. They are copied back
        /// into destPlaceStore once the pan is empty.
        /// </summary>
        private List<GameObject> HelperDestPlaces;

        public override void Start()
        {
            base.Start();

            BoxCollider = this.gameObject.GetComponent<BoxCollider2D>();

            if (DoorObject != null)
            {
                Renderer = DoorObject.GetComponent<SpriteRenderer>();
                Renderer.sprite = SpriteCloseDoor;
            }
            LightTime = 0f;
            // Both speeds are reciprocals of the career times; for example, a prepare time of 5
            // gives a speed of 0.2.
            prepareSpeed = 1f / BMUserCareer.FryingPan_PrepareTime;
            burnSpeed = 1f / BMUserCareer.FryingPan_BurnTime;
            // Both smoke systems start hidden. The burnt smoke's sorting order is saved so it can
            // be restored after the smoke has been drawn above held food.
            if (SmokeBurnt != null)
            {
                SmokeBurnt.gameObject.SetActive(false);
                ParticleRenderer = SmokeBurnt.GetComponent<ParticleSystemRenderer>();
                if (ParticleRenderer != null)
                {
                    BurntSmokeLayer = ParticleRenderer.sortingOrder;
                }
            }
            if (SmokeWhite != null)
            {
                SmokeWhite.gameObject.SetActive(false);
            }
        }

        public override void SetContainer(GameObject go)
        {
            base.SetContainer(go);

            // The base call runs first so that the container field is set before AdjustContainer
            // tilts it.
            AdjustContainer();

            BMFoodContainer item = go.GetComponent<BMFoodContainer>();
            // The ingredients are checked in order: egg, then pancake, then sausage. The first
            // match picks the burnt prefab; other food leaves BurntObject unchanged, and a null
            // BurntObject keeps the food from burning in FixedUpdate.
            if (item.FindIngredient(BMIngredient.FriedEgg))
            {
                BurntObject = BurntFriedEgg;
            }
            else if (item.FindIngredient(BMIngredient.FriedPancake))
            {
                BurntObject = BurntFriedPancake;
            }
            else if (item.FindIngredient(BMIngredient.FriedSausage))
            {
                BurntObject = BurntFriedSausage;
            }
        }

        private void OpenDoor()
        {
            // The sprite is swapped only when it actually changes, so the open sound plays once
            // per opening rather than every tick. Opening also re-enables the collider.
            if (SpriteOpenDoor != null && !Renderer.sprite.Equals(SpriteOpenDoor))
            {
                Renderer.sprite = SpriteOpenDoor;
                if (SoundOpenDoor != null)
                    SoundOpenDoor.Play();
                EnableInteraction(true);
            }
        }

        private void CloseDoor()
        {
            // Closing leaves the collider alone; OnPreparing disables it separately.
            if (SpriteCloseDoor != null && !Renderer.sprite.Equals(SpriteCloseDoor))
            {
                Renderer.sprite = SpriteCloseDoor;
                if (SoundCloseDoor != null)
                    SoundCloseDoor.Play();
            }
        }

        private void EnableInteraction(bool value)
        {
            BoxCollider.enabled = value;
        }

        /// <summary>
        /// Called from FixedUpdate when the pan is empty with a prepare value in [1, 2). It
        /// silences the smoke, beep and burn sound. At level 3 or higher, it also turns
        /// auto-placement back on and restores the destinations set aside in OnReady.
        /// </summary>
        private void OnTakeAway()
        {
            if (SmokeWhite != null && SmokeWhite.isPlaying)
            {
                SmokeWhite.Stop();
            }
            EnableInteraction(true);

            if (SoundWaitingBeep != null)
                SoundWaitingBeep.Stop();
            if (SmokeWhite != null)
                SmokeWhite.gameObject.SetActive(false);
            if (SoundBurnt != null)
                SoundBurnt.Stop();
            EnableAutoPut(true);
            if (BMUserCareer.equipment[(int)BMEquipmentParam.EquipmentId.DeviceFryingPan].GetCurrentLevel() >= 3)
            {
                if (HelperDestPlaces != null)
                {
                    destPlaceStore = HelperDestPlaces.ToArray();
                }
            }
        }

        private void EnableAutoPut(bool value)
        {
            // Below level 3 this method does nothing, so the auto-placement flag keeps whatever
            // value it already had.
            if (BMUserCareer.equipment[(int)BMEquipmentParam.EquipmentId.DeviceFryingPan].GetCurrentLevel() >= 3)
            {
                autoPutOnDestPlace = value;
            }
        }

        private void OnBurned()
        {
            if (SmokeWhite != null && SmokeWhite.isPlaying)
                SmokeWhite.Stop();
            if (SoundWaitingBeep != null)
                SoundWaitingBeep.Stop();
            if (SoundBurnt != null)
            {
                SoundBurnt.Play();
            }
            // The burnt smoke restarts from time 0, at the pan's own position and with its saved
            // sorting order.
            if (SmokeBurnt != null)
            {
                SmokeBurnt.gameObject.SetActive(true);
                SmokeBurnt.transform.localPosition = Vector3.zero;
                SmokeBurnt.time = 0;
                SmokeBurnt.Play();
                if (ParticleRenderer != null)
                {
                    ParticleRenderer.sortingOrder = BurntSmokeLayer;
                }
            }

            // The order matters here. A burnt copy is created, the price is read and subtracted
            // while the cooked food is still the container, and the copy is priced at 0. Only then
            // is the old container destroyed and the copy installed through SetContainer, which
            // tilts it and may pick BurntObject again.
            GameObject burntFood = Instantiate(BurntObject);
            BMGameplayManager.AddMoney(-GetContainer().GetComponent<BMFoodContainer>().price);
            burntFood.GetComponent<BMFoodContainer>().price = 0;
            Destroy(GetContainer());
            SetContainer(burntFood);

            // Setting this last stops FixedUpdate from calling OnBurned again on the next tick.
            IsBurnt = true;
        }

        /// <summary>
        /// Called every tick while cooking: the door is shut, clicks are blocked and the white
        /// smoke is hidden.
        /// </summary>
        private void OnPreparing()
        {
            CloseDoor();
            EnableInteraction(false);
            if (SmokeWhite != null)
                SmokeWhite.gameObject.SetActive(false);
        }

        private void StartParticle(ParticleSystem particles)
        {
            // The system restarts from time 0 only if it is not already playing, so repeated calls
            // do not reset it.
            if (!particles.isPlaying)
            {
                particles.gameObject.SetActive(true);
                particles.time = 0;
                particles.Play();
            }
        }

        private void OnReady()
        {
            // Any returns false only when every destination holds a container. In that case
            // auto-placement is switched off and the destinations move into HelperDestPlaces,
            // leaving destPlaceStore empty until the pan is emptied. If even one destination is
            // free, nothing changes.
            if (destPlaceStore.Length > 0)
            {
                if (!destPlaceStore.Any(x => x.GetComponent<BMPlaceStore>().GetContainer() == null))
                {
                    EnableAutoPut(false);
                    HelperDestPlaces = new List<GameObject>();
                    HelperDestPlaces.AddRange(destPlaceStore);
                    destPlaceStore = new GameObject[0];
                }
            }

            if (SmokeWhite != null)
            {
                // The white smoke starts only when its object is inactive, so it does not restart
                // on every ready tick.
                if (!SmokeWhite.gameObject.activeSelf)
                {
                    SmokeWhite.gameObject.SetActive(true);
                    SmokeWhite.time = 0;
                    SmokeWhite.Play();
                }
            }

            if (SoundWaitingBeep != null && !SoundWaitingBeep.isPlaying)
                SoundWaitingBeep.Play();

            EnableInteraction(true);
            OpenDoor();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Everything below is skipped while paused, though the base update above still runs.
            if (BMGameplayManager.pause)
                return;

            // Empty pan: at level 3 or higher, auto-placement and the held-back destinations are
            // restored. Clicks are also allowed, the white smoke stops and the light turns plain
            // white.
            if (GetContainer() == null)
            {
                EnableAutoPut(true);
                if (BMUserCareer.equipment[(int)BMEquipmentParam.EquipmentId.DeviceFryingPan].GetCurrentLevel() >= 3)
                {
                    if (HelperDestPlaces != null)
                    {
                        destPlaceStore = HelperDestPlaces.ToArray();
                    }
                }

                EnableInteraction(true);

                if (SmokeWhite != null)
                    SmokeWhite.Stop();

                // A prepare value of at least 1 but below 2 with no container is the case
                // OnTakeAway handles.
                if (prepareValue >= 1f && prepareValue < 2f)
                    OnTakeAway();

                LightColor.a = 1f;
                LightColor.r = 1f;
                LightColor.g = 1f;
                LightColor.b = 1f;
                if (Light != null)
                    Light.color = LightColor;
                {
                    // When held food targets this pan, the door opens only if IsGoodType accepts
                    // the food; a rejected item leaves the door as it is. Any other target closes
                    // the door.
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
                    // While the pan is empty, the burnt smoke is stopped, hidden and rewound every
                    // tick.
                    if (SmokeBurnt != null)
                    {
                        SmokeBurnt.Stop();
                        SmokeBurnt.gameObject.SetActive(false);
                        SmokeBurnt.transform.localPosition = Vector3.zero;
                        SmokeBurnt.time = 0;
                    }
                    if (SoundBurnt != null)
                        SoundBurnt.Stop();
                }
                if (SmokeWhite != null)
                {
                    // The white smoke is hidden once it has played for its full duration.
                    if (SmokeWhite.time >= SmokeWhite.duration)
                    {
                        SmokeWhite.gameObject.SetActive(false);
                        SmokeWhite.time = 0;
                    }
                }
            }
            else
            {
                // Occupied pan: the phase sets the light pattern. Burnt food keeps the door open
                // and pulses red with alpha from 0.3 to 0.8. Cooking pulses white from 0.5 to 1.0,
                // and ready food pulses green from 0.5 to 1.0 at double rate.
                if (IsBurnt)
                {
                    OpenDoor();
                    LightTime += Time.fixedDeltaTime * Mathf.PI * 2f;
                    LightColor.a = (0.3f + (1 + Mathf.Sin(LightTime)) / 2 * 0.5f);
                    LightColor.r = 1f;
                    LightColor.g = 0.2f;
                    LightColor.b = 0.2f;
                    if (Light != null)
                        Light.color = LightColor;
                }
                else if (prepareValue < 1f)
                {
                    OnPreparing();

                    LightTime += Time.fixedDeltaTime * Mathf.PI * 2f;
                    LightColor.a = (0.5f + (1 + Mathf.Sin(LightTime)) / 2 * 0.5f);
                    LightColor.r = 1f;
                    LightColor.g = 1f;
                    LightColor.b = 1f;
                    if (Light != null)
                        Light.color = LightColor;
                }
                else
                {
                    OnReady();

                    LightTime += Time.fixedDeltaTime * Mathf.PI * 2f * 2f;
                    LightColor.a = (0.5f + (1 + Mathf.Sin(LightTime)) / 2 * 0.5f);
                    LightColor.r = 0f;
                    LightColor.g = 1f;
                    LightColor.b = 0.4f;
                    if (Light != null)
                        Light.color = LightColor;
                }
            }

            if (SmokeBurnt != null)
            {
                if (SmokeBurnt.gameObject.activeSelf)
                {
                    // While the burnt smoke is visible, it follows the container if that container
                    // is the one currently held, and draws one sorting layer above it. Otherwise
                    // it goes back to the pan and its saved sorting order.
                    if (BMHoldObject.container != null && GetContainer() != null && BMHoldObject.container.GetInstanceID() == GetContainer().GetInstanceID())
                    {
                        SmokeBurnt.transform.position = GetContainer().transform.position;
                        if (ParticleRenderer != null)
                        {
                            ParticleRenderer.sortingOrder = BMHoldObject.layer + 1;
                        }
                    }
                    else
                    {                        
                        SmokeBurnt.transform.localPosition = Vector3.zero;
                        if (ParticleRenderer != null)
                        {
                            ParticleRenderer.sortingOrder = BurntSmokeLayer;
                        }
                    }
                }
            }

            // Burning happens only when the food is not already burnt, the prepare value has
            // reached 2, a burnt prefab was chosen, and the container is not that prefab object
            // itself. The achievement call and, if still available, the burn tutorial follow.
            if (!IsBurnt && prepareValue >= 2f && BurntObject != null && GetContainer().GetInstanceID() != BurntObject.GetInstanceID())
            {
                OnBurned();
                GPGManager.CallAchivement("ACHIEVEMENT_ID_BURNT_FOOD");
                if (BMTutorial.available[BMTutorial.tutorialBurnPizza])
                {
                    BMTutorial.GetInstance().StartTutorial_BurnPizza();
                }
            }
            else if (IsBurnt && prepareValue < 2f)
            {
                // Once the prepare value falls below 2 again, the flag clears so a later batch can
                // burn.
                IsBurnt = false;
            }
        }

        private void AdjustContainer()
        {
            // Transform.Rotate works in local space by default, so the result depends on order:
            // -20° about y first, then 40° about x.
            container.transform.Rotate(new Vector3(0, -20, 0));
            container.transform.Rotate(new Vector3(40, 0, 0));
        }

        private bool IsGoodType()
        {
            // Only an empty pan accepts anything. The held item passes the state check if its
            // state appears in requiredState, or if requiredState is empty. It is then accepted on
            // the first requiredType it matches, strictly when onlyRequired is set and loosely
            // otherwise.
            if (GetContainer() == null)
            {
                BMFoodContainer item = BMHoldObject.container.GetComponent<BMFoodContainer>();
                bool found = false;
                // This stays true unless the state matched, which includes the case where
                // requiredState is empty. The value is passed into the ingredient comparisons.
                bool isDirtyItem = true;
                for (int i = 0; i < this.requiredState.Length; i++)
                {
                    if (item.state == requiredState[i])
                    {
                        found = true;
                        isDirtyItem = false;
                        break;
                    }
                }
                if (requiredState.Length == 0)
                    found = true;

                if (found)
                {
                    for (int i = 0; i < requiredType.Length; i++)
                    {
                        BMFoodContainer cont = requiredType[i].GetComponent<BMFoodContainer>();
                        if (onlyRequired)
                        {
                            if (cont.CompareIngredients(item, isDirtyItem))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (cont.CompareSimilarIngredients(item, isDirtyItem))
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
