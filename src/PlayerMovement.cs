/*
 * Reads the horizontal and vertical input axes on each physics step and turns them into the
 * Rigidbody2D velocity. It then passes the new velocity and the one from the step before to
 * RendingDirection to update the facing direction. Velocity and PreviousVelocity persist between
 * FixedUpdate calls for this comparison.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class PlayerMovement : MonoBehaviour {

	public float Speed;
	public float Horizontal;
	public float Vertical;
	public bool Moving;
	public Vector3 Velocity;
	public Vector3 PreviousVelocity;
	public Direction myDirection;
	private float BaseSpeed = 1f;
	private Transform MyTransform;
	private Rigidbody2D myRigidbody;

	void OnCollisionEnter2D( Collision2D coll)
	{

	}

	void Awake()
	{
		Velocity = Vector3.zero;
		PreviousVelocity = Vector3.zero;
		myDirection = Direction.Down;
		MyTransform = transform;
		myRigidbody = GetComponent<Rigidbody2D>();

	}

	void Start () {

	}

	void Update () {

	}

	void FixedUpdate()
	{
		//get player input
		Horizontal = Input.GetAxis("Horizontal");
		Vertical = Input.GetAxis("Vertical");

		//determine if the player is moving this way
		if(GetComponent<Rigidbody2D>().velocity != Vector2.zero && ( Horizontal != 0 || Vertical != 0 ) )
		{
			Moving = true;
		}else{
			Moving = false;
		}

		if( Horizontal != 0 && Vertical != 0 ){
			// 0.707 is about 1/√2. Full diagonal input (1, 1) gives a speed of about 1 instead of
			// 1.414.
			Speed = BaseSpeed * 0.707f;
		}else{
			Speed = BaseSpeed;
		}
		GetComponent<Rigidbody2D>().velocity = new Vector2(Horizontal * Speed,Vertical * Speed);

		Velocity = GetComponent<Rigidbody2D>().velocity;

		myDirection = RendingDirection.DeterminePlayerDirection(Velocity, PreviousVelocity, myDirection);
		// This must run after the direction call, or that call would compare the velocity with
		// itself.
		PreviousVelocity = Velocity;

	}


}
