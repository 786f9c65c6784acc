/*
 * Drives player two's 2D character the same way player one's is driven, reading the "Joystick 2"
 * axes and joystick 2 button 0. Update handles jumping, the ground check, horizontal movement and
 * facing. Trigger callbacks on "Escalera" or "Cubo" objects handle climbing and box repair through
 * BoxController.Fix. canMove, toggled through toggleCanMove, gates jumping and horizontal control.
 */
using UnityEngine;

public class Player2Controller: MonoBehaviour {
    Rigidbody2D myRB;
    SpriteRenderer myRenderer;
    Animator myAnim;

    private bool canMove = true;
    public bool onStairs = false;
    bool facingRight = true;
    bool isFixing = false;
    int numberJumps = 1;
    bool grounded = false;
    public AudioClip Walk;
    public AudioClip Fix;
    public AudioClip Damage;
    public AudioClip Climb;

    /// <summary>
    /// Amount passed to BoxController.Fix on each press of joystick 2 button 0 inside a "Cubo"
    /// trigger.
    /// </summary>
    public int fixAmount;

    /// <summary>
    /// Radius of the overlap circle tested at groundCheck against groundLayer.
    /// </summary>
    [SerializeField] float groundCheckRadius = 0.2f;
    public float maxSpeed;
    public LayerMask groundLayer;
    public Transform groundCheck;
    public float xSpeed;
    public float ySpeed;
    public float jumpPower;
    AudioSource audioSource;

    // Use this for initialization
    void Start()
    {

        myRB = GetComponent<Rigidbody2D>();
        myRenderer = GetComponent<SpriteRenderer>();
        myAnim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
    }


    // Update is called once per frame
    void Update()
    {
    

        //Jump
        if (canMove && grounded && Input.GetAxis("Jump Joystick 2") > 0f)
        {
            myAnim.SetBool("isGrounded", false);
            // Clears vertical velocity so every jump impulse starts from rest vertically.
            myRB.velocity = new Vector2(myRB.velocity.x, 0);
            myRB.AddForce(new Vector2(0, jumpPower), ForceMode2D.Impulse);
            grounded = false;
        }

        // Ground state is taken from the overlap circle each frame and drives both the animator
        // and the next jump check.
        grounded = Physics2D.OverlapCircle(groundCheck.position, groundCheckRadius, groundLayer);
        myAnim.SetBool("isGrounded", grounded);
        // The axis ranges from -1 to 1. Example: -1 with maxSpeed 6 moves left at 6 units per
        // second.
        float movement = Input.GetAxis("Horizontal Joystick 2");
        if (canMove)
        {
            // Flips only when the input direction opposes the current facing, so a held direction
            // flips once.
            if (movement > 0 && !facingRight)
                Flip();
            else if (movement < 0 && facingRight)
                Flip();
            if (myRB.velocity.y < -0.3 && myRB.velocity.y > 0.3)
            {
                myRB.velocity = new Vector2(movement * maxSpeed, 0);
                audioSource.PlayOneShot(Walk);
            }
            else
            {
                myRB.velocity = new Vector2(movement * maxSpeed, myRB.velocity.y);
            }
            myAnim.SetFloat("HorizontalSpeed", Mathf.Abs(myRB.velocity.x));
        }
        else
        {
            // With control off, only horizontal motion is stopped and falling continues.
            myRB.velocity = new Vector2(0, myRB.velocity.y);
        }
    }


    private void Flip()
    {
        facingRight = !facingRight;
        // flipX and facingRight are toggled together so they stay in step.
        myRenderer.flipX = !myRenderer.flipX;
    }

    public void toggleCanMove()
    {
        canMove = !canMove;
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.otherCollider.tag == "weapon")
        {
        }
        if (collision.otherCollider.tag == "item")
        {
        }
        if (collision.otherCollider.tag == "Escalera")
        {
            onStairs = true;
            myAnim.SetBool("IsClimbing", onStairs);

        }
        if (collision.otherCollider.tag == "Cubo")
        {
            onStairs = true;
            myAnim.SetBool("IsClimbing", onStairs);
        }

    }

    void OnTriggerStay2D(Collider2D other)
    {

        // Called on each physics step while overlapping, so the climbing flag is set again every
        // step.
        if (other.tag == "Escalera" || other.tag == "Cubo")
        {
            onStairs = true;
            myAnim.SetBool("IsClimbing", onStairs);

            if (Input.GetAxis("Vertical Joystick 2") > 0.6)
            {
                myAnim.SetFloat("VerticalSpeed", Mathf.Abs(myRB.velocity.y));
                // Vertical input past 0.6 replaces the full velocity, dropping horizontal motion.
                myRB.velocity = new Vector2(0, -maxSpeed);
            }
            else if (Input.GetAxis("Vertical Joystick 2") < -0.6)
            {
                myAnim.SetFloat("VerticalSpeed", Mathf.Abs(myRB.velocity.y));
                myRB.velocity = new Vector2(0, maxSpeed);

            }
            else
            {

                myAnim.SetFloat("VerticalSpeed", Mathf.Abs(myRB.velocity.y));
                myRB.velocity = new Vector2(0, 0);
                // Idle on a ladder or box: velocity and gravity go to zero so the character hangs
                // in place until OnTriggerExit2D sets gravity back to 1.
                myRB.gravityScale = 0;

            }

            if (other.tag == "Cubo" && Input.GetKeyDown("joystick 2 button 0"))
            {
                // The BoxController is fetched from the trigger's object.
                BoxController currentBox = other.gameObject.GetComponent<BoxController>();
                currentBox.Fix(fixAmount);
                myAnim.SetTrigger("FixWhileClimbing");
                audioSource.PlayOneShot(Fix);

            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Escalera" || other.tag == "Cubo")
        {
            // Re-enables the gravity switched off by the idle climbing branch.
            myRB.gravityScale = 1;
            onStairs = false;
            myAnim.SetBool("IsClimbing", onStairs);
            audioSource.PlayOneShot(Climb);
        }

    }


}
