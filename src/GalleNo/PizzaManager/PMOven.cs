using UnityEngine;

namespace GalleNo.PizzaManager
{
	/// <summary>
	/// Cook states from prepareValue: below 1 cooking, from 1 done and waiting, at 2 or above
	/// burnt.
	/// </summary>
	public class PMOven : PMPlaceStore {

		// Oven Model
		public GameObject 		door;
		public SpriteRenderer 	light;
		public Sprite			openDoor;
		public Sprite			closeDoor;
		public GameObject		burntRound;
		public GameObject		burntSquare;
	
		// Oven SFX
		public AudioSource 		openDoorSound;
		public AudioSource 		closeDoorSound;
		public AudioSource 		burntPizzaSound;
		public AudioSource		waitingBeep;
	
		// Oven Particles
		public ParticleSystem	whiteSmoke;
		public ParticleSystem	burntSmoke;
	
		// Variables
		bool				burnt;
		SpriteRenderer		doorSprite;
		Color				lightColor;
		float				lightTime;
		GameObject			burntPizzaType;
		int					burntSmokeLayer;
ParticleSystemRenderer	particleRenderer;

		// Override functions:

		public override void Start()
		{
			base.Start();
		
		    // Set the door:
			if (door != null)
			{
			    doorSprite = door.GetComponent<SpriteRenderer>();
			    doorSprite.sprite = closeDoor;
			}
		
		    // Initialize some values:
		    lightTime = 0f;
		    // Speeds are reciprocals of the career times: a time of 5 gives 0.2.
		    prepareSpeed = 1f / PMUserCareer.ovenPrepareTime;
			burnSpeed = 1f / PMUserCareer.ovenBurntTime;
		
			// Particles
			if (burntSmoke != null)
			{
				burntSmoke.gameObject.SetActive(false);
				burntSmoke.transform.localPosition = Vector3.zero;
			
				particleRenderer = burntSmoke.GetComponent<ParticleSystemRenderer>();
				if (particleRenderer != null)
				{
					// The smoke's own sorting order is kept so it can be restored after the pan
					// leaves the player's hand.
					burntSmokeLayer = particleRenderer.sortingOrder;
				}
			}
			if (whiteSmoke != null)
			{
				whiteSmoke.gameObject.SetActive(false);
			}
		}

		public override void SetContainer(GameObject temp)
		{
			// Base runs first so the container is in place before RotatePizza uses it.
			base.SetContainer(temp);

			// Rotate the pizza!
			RotatePizza();

			// Set the burnt pizza:
			PMFoodContainer foodContainer = temp.GetComponent<PMFoodContainer>();
			// A round cake gets the round burnt model; anything else gets the square one.
			if (foodContainer.FindIngredient(PMIngredient.CakeRound))
			{
				burntPizzaType = burntRound;
			}
			else
			{
				burntPizzaType = burntSquare;
			}
		}

		private void OpenDoor()
		{
			// Change the door sprite:
			if (!doorSprite.sprite.Equals(openDoor))
			{
			    // The sprite check makes the sound play only on an actual change of door state.
			    doorSprite.sprite = openDoor;
			    // Play openDoor sound:
			    if (openDoorSound != null)
			        openDoorSound.Play();
			}
		}

		private void CloseDoor()
		{
		    // Change the door sprite:
		    if (!doorSprite.sprite.Equals(closeDoor))
			{
			    doorSprite.sprite = closeDoor;
			    // Play closeDoor sound:
			    if (closeDoorSound != null)
			        closeDoorSound.Play();
			}
		}

		public override void FixedUpdate()
		{
			base.FixedUpdate();
			
			// Check for pause:
			if (PMGameplayManager.pause)
				return;

		    // The oven is empty:
		    if (GetContainer() == null)
			{
		        // Stop the waiting sound:
		        if (waitingBeep != null && waitingBeep.isPlaying)
		            waitingBeep.Stop();

		        // Put white light off.
		        lightColor.a = 1f;
		        // An empty oven shows steady white.
		        lightColor.r = 1f;
		        lightColor.g = 1f;
		        lightColor.b = 1f;
		        light.color = lightColor;
			
			    // Check for any pans in hand that can be baked here:
			    if (PMHoldObject.destination != null && PMHoldObject.destination.GetInstanceID() == gameObject.GetInstanceID())
				{
			        // Is the Pizza good type to bake?
			        if (IsGoodType())
					{
			            // The door opens only while the held pan is aimed at this oven and passes
			            // IsGoodType; otherwise it shuts.
			            OpenDoor();
			        }
			    }
			    else
			    {
			        CloseDoor();
			    }

			    // Hide the burnt smoke:
			    if (burntSmoke != null)
			    {
					burntSmoke.gameObject.SetActive(false);
					burntSmoke.transform.localPosition = Vector3.zero;
					// Burnt smoke is reset as soon as the oven is empty.
					burntSmoke.time = 0;
			    }

				// Hide the white smoke:
				if (whiteSmoke != null && whiteSmoke.time >= whiteSmoke.duration)
					{
					// White smoke is left running until its full duration has played.
					whiteSmoke.gameObject.SetActive(false);
					whiteSmoke.time = 0;
				}
			}
		    else
			{
			    // Check Pizza Status:
			    if (!burnt)
				{
			        // The pizza is still cooking:
			        if (prepareValue < 1f)
					{
			            CloseDoor();
			            // Pulse of 2π per second, one cycle a second, with alpha between 0.5 and
			            // 1.0. The done state below uses 4π, two cycles a second.
			            lightTime += Time.fixedDeltaTime * 3.1415f * 2f;
			            lightColor.a = 0.5f + (1f + Mathf.Sin(lightTime))/2f * 0.5f;
			            lightColor.r = 1f;
			            lightColor.g = 1f;
			            lightColor.b = 1f;
			            light.color = lightColor;
			        }
			        else
					{
			            // The pizza is done & Waiting:
						if (whiteSmoke != null && !whiteSmoke.gameObject.activeSelf)
						{
							// The activeSelf check starts the smoke once, not every step.
							whiteSmoke.gameObject.SetActive(true);
							whiteSmoke.time = 0;
							whiteSmoke.Play();
						}
			            // Play waiting beep if it's not already playing:
			            if (waitingBeep != null && !waitingBeep.isPlaying)
			                waitingBeep.Play();
			            OpenDoor();
			            lightTime += Time.fixedDeltaTime * 3.1415f * 4f;
			            lightColor.a = 0.5f + (1f + Mathf.Sin(lightTime))/2f * 0.5f;
			            lightColor.r = 0f;
			            lightColor.g = 1f;
			            lightColor.b = 0.4f;
			            light.color = lightColor;
			        }
			    }
			    else
				{
			        // The pizza is burnt:
			        OpenDoor();
			        lightTime += Time.fixedDeltaTime * 3.1415f * 2f;
			        // Burnt pulse: alpha between 0.3 and 0.8, one cycle a second, red tint.
			        lightColor.a = 0.3f + (1f + Mathf.Sin(lightTime))/2f * 0.5f;
			        lightColor.r = 1f;
			        lightColor.g = 0.2f;
			        lightColor.b = 0.2f;
			        light.color = lightColor;
			    }
			}
			    
		    // Update the burnt smoke particle the pan is in my player hand:
		    if (burntSmoke != null && burntSmoke.gameObject.activeSelf)
			{
		        // While the player holds this oven's pan, the smoke follows it and is drawn one
		        // sorting step above the held layer.
		        if (PMHoldObject.container != null && GetContainer() != null && PMHoldObject.container.GetInstanceID() == GetContainer().GetInstanceID())
				{
		            burntSmoke.transform.position = GetContainer().transform.position;
					if (particleRenderer != null)
					{
						particleRenderer.sortingOrder = PMHoldObject.layer + 1;
					}
		            
		        } else {
		            burntSmoke.transform.localPosition = Vector3.zero;
					if (particleRenderer != null)
					{
						particleRenderer.sortingOrder = burntSmokeLayer;
					}
		        }
		    }
		
		    // Should the Pizza become Burnt:
		    if (!burnt && prepareValue >= 2f && burntPizzaType != null && GetContainer().GetInstanceID() != burntPizzaType.GetInstanceID())
			{
		        // The pizza is burnt!
		        // Stop the waiting beep:
		        if (waitingBeep != null)
		            waitingBeep.Stop();
		        // Play the burnt pizza sound:
		        if (burntPizzaSound != null)
		            burntPizzaSound.Play();
		        // Show the burnt smoke:
		        if (burntSmoke != null)
		        {
		            // Sequence for burning: stop the beep, play the burn sound, show smoke, then
		            // swap in the burnt model.
		            burntSmoke.gameObject.SetActive(true);
		            burntSmoke.transform.localPosition = Vector3.zero;
		            burntSmoke.time = 0;
		            burntSmoke.Play();
					if (particleRenderer != null)
					{
						particleRenderer.sortingOrder = burntSmokeLayer;
					}
		        }

		        // Burn the Pizza:
		        GameObject temp = Instantiate(burntPizzaType);
				// Subtract some money since it's burnt.
				PMGameplayManager.AddMoney(-GetContainer().GetComponent<PMFoodContainer>().price);
				// The old pizza's price is subtracted before it is destroyed. The burnt copy is
				// worth 0.
				temp.GetComponent<PMFoodContainer>().price = 0;
				// Remove The Old_Pizza
				Destroy(GetContainer());
				// Add the new Burnt_Pizza:
				SetContainer(temp);
		
		        // burnt stays true until prepareValue drops below 2, so this runs once per burn.
		        burnt = true;

				// Show tutorial:
				if (PMTutorial.available[PMTutorial.tutorialBurnPizza])
				{
					PMTutorial.GetInstance().StartTutorial_BurnPizza();
				}
		    } 
		    else if (burnt && prepareValue < 2f)
			{
		        burnt = false;
		    }
		}

		// Custom functions
		
		private void RotatePizza()
		{
			// Yaw then pitch, in local space. The turns add to any rotation the container already
			// has.
			container.transform.Rotate(new Vector3(0, -20f, 0));
			container.transform.Rotate(new Vector3(40f, 0, 0));
		}
		
		/// <summary>
		/// Only checked for an empty oven, and needs a held container. onlySpice stays true only
		/// when requiredState is empty, since any matched state clears it.
		/// </summary>
		private bool IsGoodType()
		{
			// Check if this is an empty oven:
			if (GetContainer() == null)
			{
				// Takes the container
				PMFoodContainer fromComponent = PMHoldObject.container.GetComponent<PMFoodContainer>();
			    bool isAcceptedState = false;
				bool onlySpice = true;
				// Check the required state:
			    for (int i = 0; i < requiredState.Length; i++)
				{
			        if (fromComponent.state == requiredState[i])
					{
						isAcceptedState = true;
						onlySpice = false;
						break;
					}
				}
			    // Required state is empty:
			    if (requiredState.Length == 0)
			        isAcceptedState = true;
			
			    // Is the state good:
			    if (isAcceptedState)
				{
					for (int i2 = requiredType.Length, i = 0; i < i2; i++)
					{
			            // Get the food component:
			            PMFoodContainer fromComponent2 = requiredType[i].GetComponent<PMFoodContainer>();
					
						// onlyRequired picks exact ingredient matching over similar matching; the
						// first accepted type returns true.
						if (onlyRequired)
						{
							if (fromComponent2.CompareIngredients(fromComponent, onlySpice))
							{
								return true;
							}
						}
						else
						{
							if (fromComponent2.CompareSimilarIngredients(fromComponent, onlySpice))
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
