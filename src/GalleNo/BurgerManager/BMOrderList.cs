/*
 * Shows one customer's order bubble. SetLayer and SetOrders must be called before Create, which
 * instantiates each ordered dish as a child, stacks them vertically around the bubble's centre,
 * and shrinks the bubble to zero. Update then grows the bubble back to its saved scale and plays
 * highlight pulses on dishes. Destroy removes a single dish and leaves a null slot, which Update
 * skips.
 */
using UnityEngine;

namespace GalleNo.BurgerManager
{
public class BMOrderList : MonoBehaviour {
    static float  foodSpace = 1.1f;
	static float  foodScale =0.9f;
	static float  highlightScale = 1.0f;
	
	public SpriteRenderer 	orderBakground;
	public AudioSource 		orderSound;

	private GameObject[]	orders;
	private GameObject[]	orderObject;
	private int[]  			highlight;
	
	private int				layer;
	
	private Vector3			defaultScale;
	
	void Start () 
	{
		if(orderSound != null) orderSound.Play();
	}
	
	void Update () {
		
		Vector3 s = gameObject.transform.localScale;
		// Each axis eases toward defaultScale at a rate of deltaTime*7 per frame.
		s.x =  BMApplicationData.Lerp( s.x, defaultScale.x, Time.deltaTime*7);
		s.y = BMApplicationData.Lerp( s.y, defaultScale.y, Time.deltaTime*7);
		s.z = BMApplicationData.Lerp( s.z, defaultScale.z, Time.deltaTime*7);
		gameObject.transform.localScale = s;

		// A highlight value of 1 enlarges the dish and moves to 2. On the next frame, 2 restores
		// the normal scale and returns to 0, so a pulse lasts one frame.
		for(int c = 0; c < highlight.Length; c++)
		{
			if(orderObject[ c ] == null)
			{
				highlight[ c ] = 0;
				continue;
			}
			if(highlight[ c ] == 1)
			{
				float scale = orderObject[c].GetComponent<BMFoodContainer>().GetScale()*highlightScale;
				orderObject[c].transform.localScale = new Vector3( scale, scale, 1);
				highlight[ c ] = 2;
			}
			else if(highlight[ c ] == 2)
			{
				float scale = orderObject[c].GetComponent<BMFoodContainer>().GetScale()*foodScale;
				orderObject[c].transform.localScale = new Vector3( scale, scale, 1);
				highlight[ c ] = 0;
			}
		}
	}
	
	public void SetLayer( int layer )
	{
		this.layer = layer;
	}
	
	public void SetOrders( GameObject[] orders )
	{
		this.orders = orders;
	}

	public void Create()
	{
		orderBakground.sortingOrder = layer;
		orderObject = new GameObject[orders.Length];
		highlight = new int[orders.Length];
		
		int orderCount = orders.Length;
		
		// With 3 dishes, foodSp is 1.1, giving y offsets of 1.1, 0 and -1.1, so the column is
		// centred on the bubble.
		float foodSp = foodSpace*(orderCount-1)/2.0f;
		
		for(int c = 0; c < orderCount; c++)
		{
			GameObject food = GameObject.Instantiate( this.orders[c], gameObject.transform.position + new Vector3( 0, foodSp - foodSpace*c, 0), Quaternion.identity );
			food.transform.parent = gameObject.transform;
			// Dishes draw one sorting step above the background.
			food.GetComponent<SpriteRenderer>().sortingOrder = layer + 1;
		
			float scale = food.GetComponent<BMFoodContainer>().GetScale()*foodScale;
			food.transform.localScale = new Vector3( scale, scale, 1);
			
			orderObject[c] = food;
		}
		// The target scale has to be saved before zeroing, or Update would ease toward zero.
		defaultScale = gameObject.transform.localScale;
		gameObject.transform.localScale = new Vector3(0,0,0);
	}
	
	public void HighlightOrder( int id)
	{
		highlight[ id ] = 1;
	}

	public GameObject GetOrder( int orderID )
	{
		return orderObject[ orderID ];
	}

	public void Destroy( int orderID )
	{	
		// The argument is a GameObject, so this calls Unity's Object.Destroy, not this method.
		// Nulling the slot lets Update skip it.
		Destroy( orderObject[ orderID ] );
		orderObject[ orderID ] = null;
	}
	
	public void DestroyAll()
	{
		for(int c = 0; c < orderObject.Length; c++)
			Destroy( c );
	}
}}
