using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(CharacterController))]

public class FirstPersonController : MonoBehaviour
{
    //SPEEEEEEEEEEED!!
    public float movementSpeed = 3.0f;
    public float jumpSpeed = 1.0f;

    float verticalVelocity;
    public Canvas canvasOnThisLevel;

    float forwardSpeed;
    float sideSpeed;

    float timeToWallUnstick;

    Vector3 speed;
    Vector3 wallJump;

    public Quaternion currentCamTilt = Quaternion.Euler(0f, 0f, 0f);
    public Quaternion targetCamTilt = Quaternion.Euler(0f, 0f, 0f);

    CharacterController characterController;
    Rigidbody RB;

    bool canWallJump = false;
    bool stuckToWall = false;

    float wallStickTime = .5f;

    GameObject lastWall;

    RheaSounds sounder;
    bool wasIStanding;


    void Start ()
    {
        characterController = GetComponent<CharacterController>();
        RB = GetComponent<Rigidbody>();

        // Sets up the manager and builds the world from the placed pieces, starting in building
        // mode rather than first person.
        GameManager.managerInstance.UpdateCurrentCameras();
        GameManager.managerInstance.GetThePlayer();
        GameManager.managerInstance.SetNotFirstPerson();
        GameManager.managerInstance.WorldBuilder();

        sounder = GetComponent<RheaSounds>();
    }

    void Update()
    {
        if(GameManager.managerInstance.firstPerson)
        {
            // Setting the basic forward & side speed
            forwardSpeed = Input.GetAxis("Vertical") * movementSpeed;
            sideSpeed = Input.GetAxis("Horizontal") * movementSpeed;

            //This makes the character move down towards the floor through the gravity, applied once
            // below.
            if (characterController.isGrounded)
            {
                // nulstiller hvis man rør ved jorden, når man rører jorden, så slutter wallJump
                verticalVelocity = 0;
                // Camera tilt back to normal
                targetCamTilt = Quaternion.Euler(0f, 0f, 0f);
                // Nulstiller lastWall til at man kan collide med den sidste mur igen.
                lastWall = null;
            }
            // if wall jump is true, you want gravity pull a little bit less, just make the jump a little bit longer. this if-else does that
            verticalVelocity += stuckToWall ? Physics.gravity.y * Time.deltaTime / 10 : Physics.gravity.y * Time.deltaTime;

            //Jump!!
            if (Input.GetButtonDown("Jump") && characterController.isGrounded)
            {
                verticalVelocity = jumpSpeed;
                sounder.PlayJumpSound();
            }

            //wall jump! you can only do this once thou.
            if (Input.GetButtonDown("Jump") && !characterController.isGrounded && canWallJump)
            {
                verticalVelocity = jumpSpeed;
                canWallJump = false;
                sounder.PlayJumpSound();
                timeToWallUnstick = wallStickTime;
                stuckToWall = false;
            }

            speed = new Vector3(sideSpeed, verticalVelocity, forwardSpeed);

            // converts from local to world space
            speed = transform.rotation * speed;

            // This if-else checks how long you've been stuck to the wall, you can stick for .5
            if (timeToWallUnstick > 0 && stuckToWall)
            {
                if (!characterController.isGrounded)
                {
                    speed = new Vector3(0, verticalVelocity / 2, forwardSpeed);
                    speed = transform.rotation * speed;
                }
                // this counts down
                timeToWallUnstick -= Time.deltaTime;
            }
            else
            {
                // this nulls the things, it still works even after moving gravity into the function.
                timeToWallUnstick = wallStickTime;
                stuckToWall = false;
            }

            characterController.Move(speed * Time.deltaTime);

            currentCamTilt = Quaternion.Lerp(currentCamTilt, targetCamTilt, Time.deltaTime * 5f);

            // Land sound plays on the frame the ground ray first hits, 0.1 below the capsule's
            // half height.
            if(wasIStanding == false && Physics.Raycast(transform.position, -transform.up, GetComponent<CapsuleCollider>().height / 2 + .1f) && !sounder.HaveIAlreadyPlayed())
            {
                sounder.PlayLandSound();
            }
            wasIStanding = Physics.Raycast(transform.position, -transform.up, GetComponent<CapsuleCollider>().height / 2 + .1f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Finish")
        {
            GameManager.managerInstance.GetComponent<CameraController>().ToggleCam();

            StartCoroutine(WaitAndThenRestart());
        }

        if(other.tag == "Killbox")
        {
            sounder.PlayDeathSound();
            DieAndRetry();
        }
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.collider.tag == "Wall" && lastWall != other.gameObject)// hvis det er en væg && hvis væggen du rammer er anderledes end den sidste en
        {
            lastWall = other.gameObject;
            ContactPoint contact = other.contacts[0];
            Vector3 direction = (contact.point - transform.position);// find positionen relativ til spilleren.
            // Negative dot means the contact is on the player's left, tilting the camera away from
            // the wall.
            if (Vector3.Dot(transform.right, direction) < 0) // finder direktionen fra bogstaverne.
            {
                // Tilt only when off the ground; standing next to a wall still allows a wall jump.
                if (!Physics.Raycast(transform.position, -transform.up, GetComponent<CapsuleCollider>().height / 2 + .1f))
                {
                    // Tilt Right


                    targetCamTilt = Quaternion.Euler(0f, 0f, -5f);
                }
                canWallJump = true;
                stuckToWall = true;

            }
            else
            {
                if (!Physics.Raycast(transform.position, -transform.up, GetComponent<CapsuleCollider>().height / 2 + .1f))
                {
                    // Tilt Left


                    targetCamTilt = Quaternion.Euler(0f, 0f, 5f);
                }
                canWallJump = true;
                stuckToWall = true;
            }
        }
    }

    void OnCollisionExit(Collision other)
    {
        if (other.collider.tag == "Wall")
        {
            canWallJump = false;
        }
    }

    void OnCollisionStay(Collision other)
    {
        if (other.collider.tag == "Wall" && !Physics.Raycast(transform.position, -transform.up, GetComponent<CapsuleCollider>().height / 2 + .1f))
        {
            if (lastWall != other.gameObject)// hvis det er en væg && hvis væggen du rammer er anderledes end den sidste en
            {
                lastWall = other.gameObject;
                ContactPoint contact = other.contacts[0];
                Vector3 direction = (contact.point - transform.position);// find positionen relativ til spilleren.
                if (Vector3.Dot(transform.right, direction) < 0) // finder direktionen fra bogstaverne.
                {

                }
                else
                {

                }
            }
        }
    }

    // Enumerator That can Switch Scene
    IEnumerator WaitAndThenRestart()
    {
        // A zero wait still delays the reload by one frame after the camera toggle.
        yield return new WaitForSeconds(0f);

        
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        
    }
    // CanWallJump True or False
    public bool getCanWallJump()
    {
        return canWallJump;
    }

    public void DieAndRetry()
    {
        GameManager.managerInstance.GetComponent<CameraController>().ToggleCam();
        GameManager.managerInstance.SetNotFirstPerson();
        RB.velocity = Vector3.zero;
        // Respawns at a fixed spot and returns to building via the level canvas restart.
        transform.position = new Vector3(0, 1, 0);
        transform.rotation = Quaternion.Euler(0, 0, 0);
        canvasOnThisLevel.GetComponent<BuildingUIScript>().Restart();
    }
}
