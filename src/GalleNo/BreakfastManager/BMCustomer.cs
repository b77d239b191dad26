/*
 * Drives one customer through a visit. It walks from the start to the wait position, shows its
 * orders and a patience timer there, and counts the timer down. Each completed order adds time
 * back. The customer leaves when all orders are done, when patience runs out, or when the day's
 * time is up; on leaving it pays with a tip on a free money place. It then walks to the end
 * position and destroys itself. The positions, the waiting time, the manager and the places must
 * be set before Start, which uses them at once.
 */
using UnityEngine;

namespace GalleNo.BreakfastManager{
	public class BMCustomer : MonoBehaviour {

		public static int ordersLayer = 230;
		public static int waitLayer = -30;
		public static int moveLayer = -60;

		public BMPlaceStore		placeStore;

		private float			waitingTime;
		private float 			addTime;

		public float			moveSpeed;
		public float			bodyHeight;

		public SpriteRenderer	bodySprite;
		public SpriteRenderer	headSprite;
		public SpriteRenderer	faceSprite;
		public GameObject		eyes;
		public GameObject		eyesClsed;

		public Sprite[]			faces;
		public string[]			animationsName;
		public int				customerType;


		private Animator		eyesAnimator;

		private Vector2 		startPosition;
		private Vector2 		waitPosition;
		private Vector2 		endPosition;

		private Vector2 		moveVector;
		private Vector2			tempDest;
		private Vector3			tempPosition;

		private bool 			isMoving;


		private int				placeID;

		private BMPlaceStore	moneyPlace;

		private int				orders;
		private int				doneOrders;

		private GameObject		orderBackground;
		private BMOrderList		orderList;


		private GameObject			customerTimer;
		private BMCustomerTimer		customerTimerInfo;

		private int				currFace;
		private int				faceTypes;

		private float			blinkDelay;
		private float			delayAnim;

		private float			startTime;

		private BMCustomerManager		manager;

		private float					waitingAngrySound;

		/// <summary>
		/// The sprite stands bodyHeight above its ground point; GoTo adds the same offset to every
		/// destination.
		/// </summary>
		void Start() {
			orders = placeStore.orders.Length;

			tempPosition	= new Vector3();
			tempPosition.x	= startPosition.x;
			tempPosition.y	= startPosition.y + bodyHeight;
			tempPosition.z	= 0;
			transform.position = tempPosition;

			currFace		= 0;
			faceTypes		= faces.Length;
			delayAnim = 5;

			addTime			= BMUserCareer.GetFulfillOrderTime();

			GoTo( waitPosition );

			gameObject.GetComponent<BoxCollider2D>().enabled = false;

			eyesAnimator = eyes.GetComponent<Animator>();

			waitingAngrySound = Random.Range( 0.1f, 0.6f );
		}

		/// <summary>
		/// Every FixedUpdate step returns early while the game is paused, so moving, counting down
		/// and animating all stop.
		/// </summary>
		void FixedUpdate(){
			if ( BMGameplayManager.pause ) return;

			if ( isMoving ){
				// moveVector holds the normalised absolute distances, so Lerp supplies the
				// direction and both axes arrive together. For example, dx 3 and dy 4 give speeds
				// in the ratio 0.6 to 0.8.
				tempPosition.x = BMApplicationData.Lerp( tempPosition.x, tempDest.x, moveVector.x * Time.fixedDeltaTime * moveSpeed );
				tempPosition.y = BMApplicationData.Lerp( tempPosition.y, tempDest.y, moveVector.y * Time.fixedDeltaTime * moveSpeed );

				// The sine bob is added only to the rendered position. tempPosition stays on the
				// path, so the exact arrival test below still holds.
				transform.position = tempPosition + new Vector3( 0, ( Mathf.Sin( ( tempPosition.x - tempDest.x ) * Time.fixedDeltaTime * 140 ) * 0.07f ), 0 );

				if ( tempPosition.x == tempDest.x && tempPosition.y == tempDest.y ){
					// Arrival at the wait point turns on clicks and places the order list and
					// timer relative to the body.
					if ( Mathf.Approximately( tempPosition.x, waitPosition.x ) && Mathf.Approximately( tempPosition.y, waitPosition.y + bodyHeight ) ){
						placeStore.SetWaiting( true );
						SetLayer( waitLayer );

						gameObject.GetComponent<BoxCollider2D>().enabled = true;

						orderBackground = BMCustomerManager.GetOrderBackground();
						orderBackground.transform.localPosition = gameObject.transform.position + new Vector3( -1.6f, 1.2f - bodyHeight + 0.2f, 0 );

						orderList = orderBackground.GetComponent<BMOrderList>();
						orderList.SetLayer( ordersLayer );
						orderList.SetOrders( placeStore.orders );
						orderList.Create();

						customerTimer = BMCustomerManager.GetCustomerTimer();
						customerTimer.transform.localPosition = gameObject.transform.position + new Vector3( -0, 2.5f - bodyHeight, 0 );
						customerTimer.SetActive( true );
						customerTimerInfo = customerTimer.GetComponent<BMCustomerTimer>();
						customerTimerInfo.SetMaxTime( startTime );

					}else if ( Mathf.Approximately( tempPosition.x, endPosition.x ) && Mathf.Approximately( tempPosition.y, endPosition.y + bodyHeight ) ){
						Destroy( gameObject );
					}

					isMoving = false;
				}
			}

			// Patience does not drain during a tutorial, but the timer display still updates.
			if ( !isMoving && waitingTime > 0 ){
				if ( !BMTutorial.isTutorial ) waitingTime -= Time.fixedDeltaTime; 

				if ( customerTimerInfo != null ) customerTimerInfo.SetValue( waitingTime / startTime );

				// The angry sound plays once when patience first falls below half, because
				// waitingAngrySound is then set to 0; only its being positive matters here. It
				// plays again at timeout, since that test ignores the flag.
				if ( waitingTime <= 0 || ( waitingAngrySound > 0 && waitingTime / startTime < 0.5f ) ){
					waitingAngrySound = 0;

					if ( customerType == 1 ) manager.PlayFemaleAngry();
					else if ( customerType == 2 ) manager.PlayMaleAngry();
				}

				if ( waitingTime <= 0 ){
					if ( BMTutorial.available[BMTutorial.tutorialCustomerTime] ) BMTutorial.GetInstance().StartTutorial_CustomerTime();

					GoAway();
				}

				// When the day's time is up, even a patient customer leaves.
				if ( BMGameplayManager.GetTimeProgress() >= 1 ) GoAway();

			}

			// Catches up with orders completed on the place by one per step. It removes the icons
			// of slots the place has emptied, and it gives back addTime up to the full waiting
			// time.
			if ( doneOrders < placeStore.GetDoneOrders() ){
				doneOrders++;

				BMUserCareer.AddToDoneOrders( 1 );

				if ( BMUserCareer.GetDoneOrders() >= 10 ) GPGManager.CallAchivement( "ACHIEVEMENT_ID_PLACEHOLDER" );

				for ( int i = 0; i < orders; i++ ){
					if ( placeStore.orders[i] == null && orderList.GetOrder( i ) != null) orderList.Destroy( i );
				}

				if ( doneOrders >= orders ){
					// A happy sound plays only if more than a quarter of the patience is left.
					if ( waitingTime / startTime > 0.25f ){
						if ( customerType == 1 ) manager.PlayFemaleHappy();
						else if ( customerType == 2 ) manager.PlayMaleHappy();
					}
					
					GoAway();
				}

				waitingTime += addTime;
				if ( waitingTime > startTime ) waitingTime = startTime;
			}

			// A lower patience ratio gives a higher face index. With 4 faces, ratio 1 gives 0 and
			// ratio 0.6 gives 4 - round(2.4) = 2. Ratio 0.1 gives 4, which the range test rejects,
			// so the face stays as it was.
			int f = faceTypes - (int)Mathf.Round( waitingTime / startTime * faceTypes );
			if ( currFace != f && f < faceTypes && f >= 0 ){
				currFace = f;
				faceSprite.sprite = faces[currFace];
			}


			// Random extra eye animations play only from state animationsName[0], every 3 to 10
			// seconds. The integer Random.Range excludes its maximum, so it picks an index from 1
			// to Length - 1.
			if ( eyesAnimator.GetCurrentAnimatorStateInfo(0).IsName( animationsName[0] ) ){
				delayAnim -= Time.fixedDeltaTime;
				if ( delayAnim <= 0 ){
					delayAnim = Random.Range( 3f, 10f );

					int	id = Random.Range( 1, animationsName.Length );
					eyesAnimator.Play( animationsName[id] );
				}
			}
			
			// blinkDelay starts at 0, so the first step blinks at once; later blinks come every 3
			// to 8 seconds.
			blinkDelay -= Time.fixedDeltaTime;
			if ( blinkDelay <= 0 ){
				blinkDelay = Random.Range( 3f, 8f );
				
				eyesClsed.GetComponent<Animator>().Play( 0 );
				
			}

		}

		public void AddTime( float addTime ){
			waitingTime += addTime;
			if ( waitingTime > startTime ) waitingTime = startTime;
		}

		public void GoTo( Vector2 dest ){
			tempDest		= dest;
			tempDest.y		= dest.y + bodyHeight;

			moveVector.x	= Mathf.Abs( tempDest.x - transform.position.x );
			moveVector.y	= Mathf.Abs( tempDest.y - transform.position.y );
			moveVector.Normalize();

			isMoving		= true;

			placeStore.SetWaiting( false );
			// Each place's layer base is 6 apart, which keeps the five sprite layers (layer to
			// layer + 4) of customers at different places from interleaving.
			SetLayer( moveLayer + placeID * 6 );
		}

		/// <summary>
		/// Expects orderList, which is set on arrival at the wait point.
		/// </summary>
		public void GoAway(){
			GetComponent<BoxCollider2D>().enabled = false;
			orderList.DestroyAll();
			Destroy( orderBackground );
			orderBackground = null;

			if ( customerTimer != null ) Destroy( customerTimer );
			customerTimer		= null;
			customerTimerInfo	= null;

			// Pays only if the money place has no money object yet; the completed customer is
			// counted only then as well.
			if ( moneyPlace != null && moneyPlace.GetContainer() == null ){
				if ( placeStore.GetMoney() > 0 ){
					float money = placeStore.GetMoney();
					float tipMoney = 0;

					float timeRatio = waitingTime / startTime;
					float tipLevel = BMCustomerTimer.tipLevel;
					if ( timeRatio > tipLevel ){
						float tipValue = BMUserCareer.levelInfo[BMUserCareer.GetCurrentLevelID()].tipValue;

						// Maps the ratio above tipLevel onto 0 to 1. With tipLevel 0.5 and ratio
						// 0.75, it is 0.5; then money 10, a tip amount of 2 and tipValue 0.2 give
						// ceil(0.5 × 12 × 0.2) = ceil(1.2) = 2.
						float it = ( timeRatio - tipLevel ) * ( 1 / ( 1 - tipLevel ) );

						tipMoney = ( int )Mathf.Ceil( it * ( ( money + BMUserCareer.GetTipAmount() ) * tipValue ) );

					}
					BMGameplayManager.AddTipMoney( tipMoney );

					moneyPlace.SetMoney( money + tipMoney );
					moneyPlace.SetContainer( BMCustomerManager.GetObjectForMoney( ( int )money, ( int )tipMoney ) );
					
				}else{
					// With nothing to pay, the money slot is marked free again.
					BMCustomerManager.emptyPlace[moneyPlace.GetMoneyID()] = true;
				}

				BMGameplayManager.AddCompleteCustomer();
			}

			GoTo( endPosition );
		}

		private void SetLayer( int layer ){
			bodySprite.sortingOrder = layer;
			headSprite.sortingOrder = layer + 1;
			eyes.GetComponent<SpriteRenderer>().sortingOrder = layer + 2;
			eyesClsed.GetComponent<SpriteRenderer>().sortingOrder = layer + 3;
			faceSprite.sortingOrder = layer + 4;
		}

		public void SetManager( BMCustomerManager manager ){
			this.manager = manager;
		}

		public void SetPlaceID( int id ){
			placeID = id;
		}

		public void HighlightOrder( int id ){
			orderList.HighlightOrder( id );
		}

		/// <summary>
		/// This sets both the current and the full patience. startTime is the divisor in every
		/// ratio, so it must be nonzero before FixedUpdate runs.
		/// </summary>
		public void SetWaitingTime( float time ){
			waitingTime = time;
			startTime	= time;
		}

		public void SetStartPosition( Vector2 pos ){
			startPosition = pos;
		}

		public void SetEndPosition( Vector2 pos ){
			endPosition = pos;
		}

		public void SetWaitPosition( Vector2 pos ){
			waitPosition = pos;
		}

		public void SetMoneyPlace( BMPlaceStore moneyPlace ){
			this.moneyPlace = moneyPlace;
		}

		/// <summary>
		/// Removes the customer at any stage of its visit, because every part is null-checked.
		/// Unlike GoAway, it pays nothing and does not walk off.
		/// </summary>
		public void Destroy(){
			if ( orderList != null ) orderList.DestroyAll();
			if ( orderBackground != null ) Destroy( orderBackground );
			orderBackground = null;

			if ( customerTimer != null ) Destroy( customerTimer );
			customerTimer		= null;
			customerTimerInfo	= null;

			Destroy( gameObject );
		}
	}
}
