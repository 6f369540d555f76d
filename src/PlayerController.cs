/*
 * Moves one character from the shared Horizontal axis and Space key, so every character answers
 * the same input together. Short raycasts decide grounding and whether a blocking character (climb
 * onto it) or Weight (push it) is in the way. They also count how many characters are stacked
 * above or below. A random timer gives each character idle hops, and disableAllMove freezes it.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    //movement related vars
		public float horizMovementSpeed = 2f;
		public float jumpImpulse ;
		public float climbImpulse ;
		public Rigidbody2D rb;
		public AudioMethod audio;
		public float horizontalMillAmount = 10f;
    	public CapsuleCollider2D capsule;
		public float airSlowFactor = 1f;

		public float timer;

		public bool disableAllMove;


 // Start is called before the first frame update
    void Start()
    {
		audio = gameObject.GetComponent<AudioMethod>();
	  	rb = GetComponent<Rigidbody2D>();   
		timer = Random.Range(3, 10);
    }

    // Update is called once per frame
    void Update()
    {
		if(disableAllMove)
		{
			rb.velocity = Vector2.zero;
			return;
		}

        Move();
		MillAbout();
    }

	void MillAbout()
	{
		// Counts down in scaled time, so it runs at any frame rate and stops while paused.
		timer = timer - Time.deltaTime;
		if(timer < 0)
		{
			timer = Random.Range(3, 10);


			// A character with anyone on top skips this round and waits for the next timer.
			if(StackedUp() > 0)
			{
				return;
			}
			// The horizontal kick is any float within ±horizontalMillAmount. The vertical kick is
			// a whole number from 0 to 6 because of the int overload.
			rb.velocity = rb.velocity + new Vector2(Random.Range(-horizontalMillAmount, horizontalMillAmount), Random.Range(0, 7));
		}
	}

	
	
	void Move()
	{
		float axisD = Input.GetAxisRaw("Horizontal");
        //jump

        if(Input.GetKeyDown(KeyCode.Space) && IsGrounded() && StackedUp() < 1)
        {
			// This branch is reached only with ground below and nobody on top. From another
			// character's head, the jump is half height.
			if(StandingOnCharacter() == false)
			{
				audio.PlayJumpSound();
            	rb.velocity = new Vector2(rb.velocity.x, jumpImpulse);
			}
			else
			{
				audio.PlayJumpSound();
				rb.velocity = new Vector2(rb.velocity.x, jumpImpulse * 0.5f);
			}
        }
		
        //climb
        //if there's a character in the way, climb on top, otherwise, use WASD movement
        RaycastHit2D hit = Physics2D.Raycast(new Vector2(transform.position.x + (0.5f * axisD) , transform.position.y), new Vector2 (axisD, 0), 0.1f);
        // The probe reaches 0.1 units from a point half a unit toward the input side. When it is
        // blocked, horizontal velocity is not set this frame.
        if(hit.collider != null)
        {
			if(hit.collider.gameObject.tag == "Player")
			{
				// Climbs only onto a character with nobody stacked on it, using a fixed upward
				// speed of 10.
				if(hit.collider.gameObject.GetComponent<PlayerController>().StackedUp() < 1)
				{
					rb.velocity = new Vector2(rb.velocity.x, 10);
				}
			}
			else if(hit.collider.gameObject.tag == "Weight")
			{
				
				hit.collider.attachedRigidbody.AddForce(new Vector2(axisD * 50f, 0));

			}
        }
        else
        {
            rb.velocity = new Vector2(axisD * horizMovementSpeed, rb.velocity.y);
        }

		// Horizontal speed is divided every frame while airborne or stacked, so an airSlowFactor
		// above 1 damps drift quickly, and 1 leaves it unchanged.
		if(!IsGrounded() || StackedDown() > 0)
			{
				rb.velocity = new Vector2(rb.velocity.x / airSlowFactor, rb.velocity.y);
			}
		
	}

	public int StackedUp()
	{
		RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.up, 0.5f);
        if(hit.collider != null)
        {
            if(hit.collider.gameObject.tag == "Player")
            {
				// Counts recursively through each Player within 0.5 units above. In a stack of
				// three, the bottom one returns 2 and the top one returns 0.
				return 1 + hit.collider.gameObject.GetComponent<PlayerController>().StackedUp();
            }
        }
		
		return 0;
			
	}

	private void OnCollisionEnter2D(Collision2D other) 
	{
		
		if(other.gameObject.tag == "Player")
		{
			int ranVal = Random.Range(0,10);
			// Random.Range(0,10) gives 0 to 9, so about one Player collision in ten plays a bump
			// sound.
			if(ranVal == 6)
			{
				audio.PlayBumpSound();
			}
		}
	}


	private void OnMouseDown()
	{
		audio.PlayCooSound();
	}
	

	public int StackedDown()
	{
		RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 0.5f);
        if(hit.collider != null)
        {
            if(hit.collider.gameObject.tag == "Player")
            {
				return 1 + hit.collider.gameObject.GetComponent<PlayerController>().StackedDown();
            }
        }
		
		return 0;
			
	}

	//this returns true if the player is standing on another character
	public bool StandingOnCharacter()
	{
		RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down,1f);
				if(hit.collider != null )
				{
					if(hit.collider.gameObject.tag == "Player")
					{
						return true;
					}
				}
		return false;
	}

	bool IsGrounded()
	{
		RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 1 << (LayerMask.NameToLayer("Ground")));   
        Debug.DrawRay(transform.position, Vector2.down, Color.green);

		if(hit.collider != null && hit.distance <= 1.1f)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
