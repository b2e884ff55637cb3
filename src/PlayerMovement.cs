/*
 * Moves a sprite platformer-style: each Update turns horizontal input into a target speed, applies
 * gravity and eased acceleration, handles ground and air jumps, plays step sounds, then lets
 * CollisionCheck shorten the velocity along raycasts before translating. CollisionCheck also owns
 * the grounded state, kills the player on contact with Obstacle-tagged colliders, and parents the
 * player to colliders carrying PlatformBreathe. platformTime counts frames since that contact and
 * detaches the player once it reaches platformTimer.
 */
using UnityEngine;
using System;

/*******************************
 * Allows for a simple script that allows
 * a sprite to move like a platformer.
 *******************************/

public class PlayerMovement : MonoBehaviour {

	//Physics
	private Vector2 currentSpeed;
	/// <summary>
	/// Only x is used; it is set from input each frame and zeroed on death.
	/// </summary>
	private Vector2 targetSpeed;
	private static float gravity = 20.0f;
	private Vector2 myColliderBounds;

	//Sweep Movement Raycasting
	private static float gap = 0.01f;

	//Grounded
	bool isGrounded = false;
	/// <summary>
	/// Frames since the last vertical hit on a platform.
	/// </summary>
	int platformTime;
	private float maxSpeed = 8f;
    private float acceleration = 8.0f;

    //Jumping
    private float jumpSpeed = 12.0f;
	/// <summary>
	/// Scales both air acceleration and the vertical speed kept when jumping.
	/// </summary>
	[SerializeField]
	private float airControl = 0.3f;
	/// <summary>
	/// Restored by any grounding hit and spent by the air jump.
	/// </summary>
	private bool hasDoubleJump = true;

	//Collision raycast inspector values
	[SerializeField]
	int raycastXAmount = 5;
	/// <summary>
	/// Each collision loop runs from 0 to its amount inclusive, so 5 means six rays.
	/// </summary>
	[SerializeField]
	int raycastYAmount = 5;

	//Platform time until dissapear (it will depend on the FPS of the platform movement animation
	[SerializeField]
	int platformTimer = 5;

    private PlayerManager myManager;

	Animator myAnimator;

    public ParticleSystem myParticleSystem;

    AudioSource myAudioSource;
    public AudioClip[] normalJumpSound;
    public AudioClip[] doubleJumpSound;
    public AudioClip[] walkSound;

    /// <summary>
    /// Ground distance since the last step sound; the remainder carries over.
    /// </summary>
    float lastWalked = 0;
    float distanceToStep = 0.5f;

    /// <summary>
    /// Set on obstacle contact; it blocks input and jumps and is never cleared here.
    /// </summary>
    bool died = false;
    void Start () {
        myAudioSource = GetComponent<AudioSource>();
        // World bounds size taken once at start and used as full width and height in
        // CollisionCheck.
        myColliderBounds = GetComponent<Collider>().bounds.size;
        myManager = transform.root.GetComponent<PlayerManager>();

        myAnimator = transform.GetChild(0).GetComponent<Animator>();
    }

    void OnGUI()
    {
    }

    public bool isPlaying()
    {
        return myAudioSource.isPlaying;
    }

    private void jump()
    {
        if (!died)
        {
            // Needs !isGrounded while the ground branch needs isGrounded, so at most one jump
            // fires per call. Falling at -5 gives -5*0.3+12 = 10.5.
            if (myManager.CanJump() && hasDoubleJump && !isGrounded && wasTriggerred())
            {
                myAudioSource.PlayOneShot(doubleJumpSound[UnityEngine.Random.Range(0, doubleJumpSound.Length)]);
                myParticleSystem.Play();
                myAnimator.SetBool("isGrounded", false);
                myManager.Jump();
                currentSpeed.y = (currentSpeed.y * airControl) + jumpSpeed;
                hasDoubleJump = false;
            }
            if (isGrounded && wasTriggerred())
            {
                myAudioSource.PlayOneShot(normalJumpSound[UnityEngine.Random.Range(0, normalJumpSound.Length)]);

                myAnimator.SetTrigger("Jump");
                myAnimator.SetBool("isGrounded", false);

                // Recent platform contact: setting platformTime to platformTimer adds the platform
                // speed only once and lets Update detach the player this frame.
                if (platformTime < platformTimer)
                {
                    //Added the platform to speed to be triggered once at the start of the jumping process, so it can give more height to the jump if jumping on a platform
                    platformTime = platformTimer;
                    currentSpeed += new Vector2(GetComponentInParent<PlatformBreathe>().speed.x, GetComponentInParent<PlatformBreathe>().speed.y);
                }
                currentSpeed.y = (currentSpeed.y * airControl) + jumpSpeed;
                isGrounded = false;
            }
        }
    }

    private bool wasTriggerred() {
        bool wasJumpPerformed = false;
        // GetKeyDown is true only on the press frame, so holding the key never repeats a jump.
        if (Input.GetKeyDown(KeyCode.Joystick1Button0) || Input.GetKeyDown(KeyCode.Space))
        {
            wasJumpPerformed = true;
        }
        return wasJumpPerformed;
    }
    void Update () {
        myAnimator.SetFloat("Speed", currentSpeed.x / maxSpeed);
        if (!died)
        {
            targetSpeed.x = Input.GetAxisRaw("Horizontal") * maxSpeed;
        }
		//Gravity apllied first
		currentSpeed.y -= gravity * Time.deltaTime;

		//Grounded, accelerate the difference between the speeds, easing the transition
        //Last part of the line clamps the speed to maxSpeed
        if (isGrounded) {
			// With deltaTime 0.02 the grounded factor is 8*0.02 = 0.16, so easing from 0 toward 8
			// gives 1.28; in the air the factor is 0.048, giving 0.384.
			currentSpeed.x = Mathf.Clamp(currentSpeed.x + (targetSpeed.x - currentSpeed.x) * acceleration * Time.deltaTime, -maxSpeed, maxSpeed); //Clamp is neccessary because sometimes it gets to higher speed than maxSpeed.
		} else {
			currentSpeed.x = Mathf.Clamp( currentSpeed.x + (targetSpeed.x - currentSpeed. x) * acceleration * airControl * Time.deltaTime, -maxSpeed, maxSpeed);
		}

        // Runs before CollisionCheck, so the jump speed is also cut short by raycasts.
        jump();

        if (isGrounded)
        {
            lastWalked += Mathf.Abs(currentSpeed.x * Time.deltaTime);

        }

        // At most one step sound plays per frame.
        if (lastWalked > distanceToStep)
        {
            myAudioSource.PlayOneShot(walkSound[UnityEngine.Random.Range(0, walkSound.Length)], 0.4f);
            lastWalked -= distanceToStep;

        }

		//Collision before applying movement to the  body			
		currentSpeed = CollisionCheck(currentSpeed, transform.position, myColliderBounds);

		transform.Translate (currentSpeed * Time.deltaTime);

		
		//Platform time detector
		if (platformTime >= platformTimer) {
			transform.parent = null;
		} else {
			platformTime ++;
		}

	}


	public Vector2 CollisionCheck(Vector2 speed, Vector3 position, Vector2 collisionBounds)
	{
        Vector2 collisionAlteredSpeed = speed;
		RaycastHit hit;


		//X Raycasting
		for (int x = 0; x <= raycastXAmount; x ++)   {
			// Rays spread from collider bottom to top and point along the sign of x speed;
			// Mathf.Sign(0) is 1, so they point right when still. Length covers this frame's
			// travel plus gap plus half width, on layer 8 only.
			if (Physics.Raycast(new Vector3(position.x, position.y - collisionBounds.y/2 + x * (collisionBounds.y / (raycastXAmount)), 0), Vector3.right * Mathf.Sign(collisionAlteredSpeed.x), out hit, Mathf.Abs(collisionAlteredSpeed.x) * Time.deltaTime + gap + collisionBounds.x/2, 1 << 8)) {
                if (hit.collider.tag == "Obstacle")
                {
                    died = true;
                    GameManager.instance.RestartLevel();
                    myAnimator.SetTrigger("Die");
                    targetSpeed.x = 0;
                }
                // Turns the distance to the hit face into speed: player at 0 with half width 0.5
                // and a box centred at 2 with width 1 gives 2-0.5-0-0.51 = 0.99, divided by
                // deltaTime. The first hitting ray wins.
                collisionAlteredSpeed.x = (hit.collider.transform.position.x + Mathf.Sign(collisionAlteredSpeed.x) * -hit.collider.bounds.size.x / 2 - position.x + -Mathf.Sign(collisionAlteredSpeed.x) * (collisionBounds.x / 2 + gap)) / Time.deltaTime;
				break;
			}
		}

		// Recomputed on every check; only a vertical hit can set it again.
		isGrounded = false;

		//Y Raycasting
		for (int x = 0; x <= raycastYAmount; x++) {
			if (Physics.Raycast(new Vector3(position.x - collisionBounds.x/2+ x * (collisionBounds.y / (raycastYAmount*2)), position.y, position.z), Vector2.up * Mathf.Sign(collisionAlteredSpeed.y), out hit, Mathf.Abs(collisionAlteredSpeed.y) * Time.deltaTime + gap + collisionBounds.y/2,1 << 8)) {
                if (hit.collider.tag=="Obstacle")
                {
                    GameManager.instance.RestartLevel();
                    myAnimator.SetTrigger("Die");
                    died = true;
                    targetSpeed.x = 0;
                }
				collisionAlteredSpeed.y = (hit.collider.transform.position.y + Mathf.Sign(collisionAlteredSpeed.y) * -hit.collider.bounds.size.y /2 - position.y + -Mathf.Sign(collisionAlteredSpeed.y) * (collisionBounds.y/2+gap))/Time.deltaTime;
				if (hit.collider.GetComponent<PlatformBreathe>() != null) {
					transform.parent = hit.collider.transform;
					platformTime = 0;
				}
				// Any downward hit leaves a negative speed, which counts as ground.
				if (collisionAlteredSpeed.y <= gap) {
					myAnimator.SetBool("isGrounded", true);
					isGrounded = true;
                    hasDoubleJump = true;

                }

				
				break;
			}
		}

		// With maxSpeed 8 this caps x at ±8 and y at ±16, which also limits falling speed.
		collisionAlteredSpeed.x = Mathf.Clamp(collisionAlteredSpeed.x, -maxSpeed, maxSpeed);
        collisionAlteredSpeed.y = Mathf.Clamp(collisionAlteredSpeed.y, -maxSpeed * 2, maxSpeed * 2);


        return collisionAlteredSpeed;
	}
    private void OnTriggerEnter(Collider other)
    {
        other.GetComponent<EnemyActivator>().ActicateEnemies();
    }

    public void GunImpulse(Vector2 impulse)
    {
        // Added directly; the next Update's easing and clamps then act on it.
        currentSpeed += impulse;
    }
}
