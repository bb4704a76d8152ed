/*
 * Drives the player each frame. When GameManager reports first-person mode and the game is neither
 * completed nor paused, Update reads the input axes and builds a velocity from input, gravity and
 * jump momentum, then moves the CharacterController. OnControllerColliderHit runs during that
 * Move: airborne side hits on objects tagged "Wall" set the stick, wall-jump and camera-tilt
 * state, which Update reads on the following frame. Animator bools are mostly set in groups that
 * clear the other flags and raise one. Score recounts placed pieces every frame, and DieAndRetry
 * puts the player back at the start and restarts the building UI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(CharacterController))]
public class Movement : MonoBehaviour
{
    public float movementSpeed = 3.0f; //Speed rheo can move forward/back/left/right
    public float jumpSpeed = 1.0f; //speed rheo is launched up
    public Canvas canvasOnThisLevel; //Level sign canvas to be reset when running into a wall

    /// <summary>
    /// Camera roll. Update eases currentCamTilt toward targetCamTilt every frame, and a wall hit
    /// sets the target to plus or minus 10 degrees about z.
    /// </summary>
    public Quaternion currentCamTilt = Quaternion.Euler(0.0f, 0.0f, 0.0f);
    public Quaternion targetCamTilt = Quaternion.Euler(0.0f, 0.0f, 0.0f);

    float wallStickTime = 0.25f;   //time before rheo slides down wall
    float walljumpleway = 0.125f;   //time after leaving the wall you can stil wall jump
    float walljumpboost = 0.25f;    //time you are boosted away from the wall after wall jumping

    float verticalVelocity;         //Vertical speed/velocity of rheo
    float forwardSpeed;             //temp variable
    float sideSpeed;                //temp variable

    /// <summary>
    /// Counts down from wallStickTime while stuck to a wall and is refilled to it once the stick
    /// ends.
    /// </summary>
    float timeToWallUnstick;        //temp variable
    /// <summary>
    /// Refilled to walljumpleway whenever this frame's hits include the remembered wall;
    /// canWallJump is cleared once it runs out.
    /// </summary>
    float timeToWalljumpleway;      //temp variable
    /// <summary>
    /// Holds the wall's hit normal times movementSpeed. The stick step subtracts it to press toward
    /// the wall, and the boost step adds it to push away. It is zeroed on every grounded frame.
    /// </summary>
    Vector3 forbiddenMove;          //direction you cant move because you hit a wall

    /// <summary>
    /// Counts down from walljumpboost by deltaTime/1.5 per second, so a boost lasts 0.25 × 1.5 =
    /// 0.375 s.
    /// </summary>
    float walljumpboosttime;        //temp variable
    bool hasWallJumped;             //bool if rheo has wall jumped

    float airTime;                  //time rheo is in the air
    Vector3 speed;                  //rheos velocity
    public Vector3 jumpingStartSpeed;      //rheos velocity at the start of a jump
    Vector3 wallJump;               //velocity application of wall jump

    public CharacterController characterController;
    private Rigidbody RB;
    private bool canWallJump;
    private bool stuckToWall;

    /// <summary>
    /// The wall object that last started a stick. Until landing sets this back to null, only a
    /// different object can start another.
    /// </summary>
    private ControllerColliderHit lastHit;
    /// <summary>
    /// Filled by OnControllerColliderHit during Move and read by the leeway check in the next
    /// Update. It is cleared only while canWallJump is set.
    /// </summary>
    List<ControllerColliderHit> thisFramesHits = new List<ControllerColliderHit>();

    private RheaSounds sounder;
    /// <summary>
    /// Set by a jump, or after 0.3 s airborne. While true it blocks the ground jump.
    /// </summary>
    private bool inAir;

    private bool wasIStanding;

    private Animator rheaAnim;

    /// <summary>
    /// Runs the GameManager setup calls in this order and resets piecesUsed. It then finds the
    /// sound component and the Animator on the child "SM_Rhea", which Update uses without null
    /// checks.
    /// </summary>
    void Start()
    {
        //Getting character controller and rigidbody
        characterController = GetComponent<CharacterController>();
        RB = GetComponent<Rigidbody>();

        //Upon start the scripts updates cameras in managerinstance in oder to be able to speak with the cameras.
        GameManager.managerInstance.UpdateCurrentCameras();

        //Getting the player and makes the information about allocation in managerisntance
        GameManager.managerInstance.GetThePlayer();

        //first cam off and second cam on
        GameManager.managerInstance.SetNotFirstPerson();

        GameManager.managerInstance.WorldBuilder();

        GameManager.managerInstance.piecesUsed = 0;

        sounder = GetComponent<RheaSounds>();

        rheaAnim = transform.FindChild("SM_Rhea").GetComponent<Animator>();
    }

    void LateUpdate()
    {
    }

    void Update()
    {
        // Runs every frame, even while paused or after completion, because it comes before the
        // input guard.
        Score();

        // Outside this guard the controller is not moved at all, so gravity and animation updates
        // also stop.
        if (GameManager.managerInstance.firstPerson && !GameManager.managerInstance.haveCompleted && !GameManager.managerInstance.pause)
        {
            forwardSpeed = Input.GetAxis("Vertical") * movementSpeed;
            sideSpeed = Input.GetAxis("Horizontal") * movementSpeed;

            // These four cases cover only pure forward, back or sideways input on the ground.
            // Diagonal input leaves the earlier flags unchanged.
            if (forwardSpeed > 0.0f && sideSpeed == 0.0f && characterController.isGrounded)
            {
                rheaAnim.SetBool("forward", true);
                rheaAnim.SetBool("back", false);
                rheaAnim.SetBool("idle", false);

                rheaAnim.SetBool("strafeLeft", false);
                rheaAnim.SetBool("strafeRight", false);
            }
            if (forwardSpeed < 0.0f && sideSpeed == 0.0f && characterController.isGrounded)
            {
                rheaAnim.SetBool("back", true);
                rheaAnim.SetBool("forward", false);
                rheaAnim.SetBool("idle", false);

                rheaAnim.SetBool("strafeLeft", false);
                rheaAnim.SetBool("strafeRight", false);
            }
            if (forwardSpeed == 0.0f && sideSpeed < 0.0f && characterController.isGrounded)
            {
                rheaAnim.SetBool("back", false);
                rheaAnim.SetBool("forward", false);
                rheaAnim.SetBool("idle", false);

                rheaAnim.SetBool("strafeLeft", true);
                rheaAnim.SetBool("strafeRight", false);
            }
            if (forwardSpeed == 0.0f && sideSpeed > 0.0f && characterController.isGrounded)
            {
                rheaAnim.SetBool("back", false);
                rheaAnim.SetBool("forward", false);
                rheaAnim.SetBool("idle", false);

                rheaAnim.SetBool("strafeLeft", false);
                rheaAnim.SetBool("strafeRight", true);
            }


            // Stops diagonal input from being faster. Full forward plus full side with
            // movementSpeed 3 gives (3,0,3), length 4.24, which is clamped to about (2.12,0,2.12).
            Vector3 placeHolder = new Vector3(sideSpeed, 0.0f, forwardSpeed);
            sideSpeed = Vector3.ClampMagnitude(placeHolder, movementSpeed).x;
            forwardSpeed = Vector3.ClampMagnitude(placeHolder, movementSpeed).z;


            // airTime grows only while off the ground and is zeroed on landing. The grounded
            // branch clears all jump momentum, wall state and tilt every grounded frame.
            if (!characterController.isGrounded)
            {
                verticalVelocity += Physics.gravity.y * Time.deltaTime;
                airTime += Time.deltaTime;
            }
            else
            {
                jumpingStartSpeed = Vector3.zero;
                verticalVelocity = 0f;
                targetCamTilt = Quaternion.Euler(0f, 0f, 0f);
                lastHit = null;
                canWallJump = false;
                inAir = false;
                forbiddenMove = Vector3.zero;
            }


            // Added on every frame, including grounded frames right after the reset to zero, so
            // Move always carries a downward part.
            verticalVelocity += Physics.gravity.y * Time.deltaTime;


            if (Input.GetButtonDown("Jump"))
            {
                // Ground jump window. After walking off a ledge, airTime stays under 0.3 s and
                // inAir stays false for a moment, so a jump is still accepted until the check
                // after Move sets inAir.
                if (airTime < 0.3f && !inAir)
                {
                    verticalVelocity = jumpSpeed;
                    sounder.PlayJumpSound();
                    inAir = true;
                    // Keeps half of last frame's horizontal world velocity as momentum. For
                    // example, speed.x = 3 gives 1.5, which is added to each frame's speed until
                    // it decays or a grounded frame clears it.
                    jumpingStartSpeed.x = speed.x / 2;
                    jumpingStartSpeed.y = 0.0f;
                    jumpingStartSpeed.z = speed.z / 2;

                    rheaAnim.SetBool("idle", false);
                    rheaAnim.SetBool("forward", false);
                    rheaAnim.SetBool("forwardRight", false);
                    rheaAnim.SetBool("forwardLeft", false);
                    rheaAnim.SetBool("jumping", true);
                    rheaAnim.SetBool("fall", false);
                    rheaAnim.SetBool("wallJumpLeft", false);
                    rheaAnim.SetBool("wallJumpRight", false);
                    rheaAnim.SetBool("strafeLeft", false);
                    rheaAnim.SetBool("strafeRight", false);
                    rheaAnim.SetBool("back", false);
                    rheaAnim.SetBool("backRight", false);
                    rheaAnim.SetBool("backLeft", false);
                    rheaAnim.SetBool("fire", false);
                    rheaAnim.SetBool("fireDeath", false);
                    rheaAnim.SetBool("land", false);
                }

                // Wall jump. It can run on the same press as the ground jump when both conditions
                // hold. Momentum here comes from this frame's input rotated into world space, not
                // from last frame's speed.
                if (!characterController.isGrounded && canWallJump)
                {
                    targetCamTilt = Quaternion.Euler(0.0f, 0.0f, 0.0f);

                    rheaAnim.SetBool("fall", false);
                    rheaAnim.SetBool("wallJumpLeft", false);
                    rheaAnim.SetBool("wallJumpRight", false);

                    verticalVelocity = jumpSpeed;
                    canWallJump = false;
                    sounder.PlayJumpSound();
                    // Resetting the stick timer and clearing stuckToWall ends the stick.
                    // hasWallJumped starts the boost step below.
                    timeToWallUnstick = wallStickTime;
                    stuckToWall = false;
                    hasWallJumped = true;

                    speed = new Vector3(sideSpeed, verticalVelocity, forwardSpeed);
                    speed = transform.rotation * speed;
                    jumpingStartSpeed.x = speed.x / 2;
                    jumpingStartSpeed.y = 0.0f;
                    jumpingStartSpeed.z = speed.z / 2;

                    // About half of all wall jumps start the Cheer coroutine on GameManager's
                    // crowdControl.
                    if (UnityEngine.Random.value >= 0.5)
                    {
                        GameManager.managerInstance.crowdControl.StartCoroutine("Cheer");
                    }
                }
            }

            // Input is rotated by the player's facing, momentum is added, and then each axis is
            // clamped. With movementSpeed 3, an x of 3 plus momentum 1.5 clamps to 3. Vertical
            // speed is capped to ±jumpSpeed in both directions.
            speed = new Vector3(sideSpeed, verticalVelocity, forwardSpeed);
            speed = transform.rotation * speed;
            speed += jumpingStartSpeed;
            speed = new Vector3(Mathf.Clamp(speed.x, -movementSpeed, movementSpeed), Mathf.Clamp(speed.y, -jumpSpeed, jumpSpeed), Mathf.Clamp(speed.z, -movementSpeed, movementSpeed));


            // Each frame momentum loses a fraction 0.5 × deltaTime, about 0.8% at 60 fps, until it
            // is within 0.1 of zero. The remainder under 0.1 stays until the grounded reset.
            if (!AlmostEqualFloat(jumpingStartSpeed.x, 0.0f, 0.1f))
            {
                jumpingStartSpeed.x = Mathf.Lerp(jumpingStartSpeed.x, 0.0f, 0.5f * Time.deltaTime);
            }
            if (!AlmostEqualFloat(jumpingStartSpeed.z, 0.0f, 0.1f))
            {
                jumpingStartSpeed.z = Mathf.Lerp(jumpingStartSpeed.z, 0.0f, 0.5f * Time.deltaTime);
            }


            //Wall sticky
            if (timeToWallUnstick > 0.0f && stuckToWall)
            {
                // While stuck and airborne, vertical speed becomes half the raw verticalVelocity,
                // set after the clamp so it is not clamped again. Subtracting forbiddenMove pushes
                // toward the wall, so contact keeps producing hits.
                if (!characterController.isGrounded)
                {
                    speed.y = verticalVelocity / 2;
                    speed -= forbiddenMove;
                }
                timeToWallUnstick -= Time.deltaTime;
                // The leeway timer also counts down here, so while stuck it loses two deltaTimes
                // per frame.
                timeToWalljumpleway -= Time.deltaTime;
            }
            else
            {
                // Once the stick time is used up, or nothing is stuck, the timer refills and
                // stuckToWall clears; only a hit on a new wall sets it again.
                timeToWallUnstick = wallStickTime;
                stuckToWall = false;
            }

            //Double wall jump/eject speed boost
            if (walljumpboosttime > 0.0f && hasWallJumped)
            {
                if (!characterController.isGrounded)
                {
                    // Push away from the wall that shrinks with the timer. With movementSpeed 3
                    // and a unit normal, the first frame adds 2 × 0.25 × 3 = 1.5 units/s. Because
                    // it is added after the clamp, horizontal speed can go above movementSpeed.
                    speed += (2 * walljumpboosttime) * forbiddenMove;
                }
                walljumpboosttime -= Time.deltaTime / 1.5f;
            }
            else
            {
                walljumpboosttime = walljumpboost;
                hasWallJumped = false;
            }


            //Walljump boost
            if (canWallJump)
            {
                // Any hit this frame on the remembered wall's object refills the leeway. Without
                // one, canWallJump lasts only about walljumpleway (0.125 s) after leaving the
                // wall. lastHit is never null here because it is set together with canWallJump.
                for (int i = 0; i < thisFramesHits.Count; i++)
                {
                    if (lastHit.gameObject.Equals(thisFramesHits[i].gameObject))
                    {
                        timeToWalljumpleway = walljumpleway;
                    }
                }
                thisFramesHits.Clear();

                if (timeToWalljumpleway > 0.0f)
                {
                    timeToWalljumpleway -= Time.deltaTime;
                }
                else
                {
                    canWallJump = false;
                }
            }


            // This call triggers OnControllerColliderHit for this frame's contacts, so the wall
            // state it sets is first acted on in the next Update.
            characterController.Move(speed * Time.deltaTime);


            // Exponential ease. At 60 fps about 8% of the remaining roll is closed each frame.
            currentCamTilt = Quaternion.Lerp(currentCamTilt, targetCamTilt, Time.deltaTime * 5.0f);

            // First grounded frame after any time in the air. The land sound plays only after more
            // than one second airborne.
            if (characterController.isGrounded && airTime > 0)
            {
                if(airTime > 1)
                {
                    sounder.PlayLandSound();
                }

                inAir = false;
                airTime = 0;

                rheaAnim.SetBool("idle", false);
                rheaAnim.SetBool("forward", false);
                rheaAnim.SetBool("forwardRight", false);
                rheaAnim.SetBool("forwardLeft", false);
                rheaAnim.SetBool("jumping", false);
                rheaAnim.SetBool("fall", false);
                rheaAnim.SetBool("wallJumpLeft", false);
                rheaAnim.SetBool("wallJumpRight", false);
                rheaAnim.SetBool("strafeLeft", false);
                rheaAnim.SetBool("strafeRight", false);
                rheaAnim.SetBool("back", false);
                rheaAnim.SetBool("backRight", false);
                rheaAnim.SetBool("backLeft", false);
                rheaAnim.SetBool("fire", false);
                rheaAnim.SetBool("fireDeath", false);
                rheaAnim.SetBool("land", true);
            }
            // Falling off a ledge counts as in the air once the jump window has passed.
            if (!characterController.isGrounded && airTime >= 0.3f)
            {
                inAir = true;
            }
            // Shows the fall pose once vertical speed is under 0.1 while inAir, unless a wall-jump
            // pose is showing; otherwise only the fall flag is cleared.
            if (speed.y < 0.1 && inAir && !(rheaAnim.GetBool("wallJumpLeft") || rheaAnim.GetBool("wallJumpRight")))
            {
                rheaAnim.SetBool("idle", false);
                rheaAnim.SetBool("forward", false);
                rheaAnim.SetBool("forwardRight", false);
                rheaAnim.SetBool("forwardLeft", false);
                rheaAnim.SetBool("jumping", false);
                rheaAnim.SetBool("fall", true);
                rheaAnim.SetBool("wallJumpLeft", false);
                rheaAnim.SetBool("wallJumpRight", false);
                rheaAnim.SetBool("strafeLeft", false);
                rheaAnim.SetBool("strafeRight", false);
                rheaAnim.SetBool("back", false);
                rheaAnim.SetBool("backRight", false);
                rheaAnim.SetBool("backLeft", false);
                rheaAnim.SetBool("fire", false);
                rheaAnim.SetBool("fireDeath", false);
                rheaAnim.SetBool("land", false);
            }
            else
            {
                rheaAnim.SetBool("fall", false);
            }
            // Checked last, so a nearly still controller (each axis within 0.1) overrides any flag
            // set above with idle.
            if (AlmostEqual(characterController.velocity, Vector3.zero, 0.1f))
            {
                rheaAnim.SetBool("idle", true);
                rheaAnim.SetBool("forward", false);
                rheaAnim.SetBool("forwardRight", false);
                rheaAnim.SetBool("forwardLeft", false);
                rheaAnim.SetBool("jumping", false);
                rheaAnim.SetBool("fall", false);
                rheaAnim.SetBool("wallJumpLeft", false);
                rheaAnim.SetBool("wallJumpRight", false);
                rheaAnim.SetBool("strafeLeft", false);
                rheaAnim.SetBool("strafeRight", false);
                rheaAnim.SetBool("back", false);
                rheaAnim.SetBool("backRight", false);
                rheaAnim.SetBool("backLeft", false);
                rheaAnim.SetBool("fire", false);
                rheaAnim.SetBool("fireDeath", false);
                rheaAnim.SetBool("land", false);
            }
        }
    }



    /// <summary>
    /// Called during characterController.Move. A hit whose normal is within 0.1 per axis of up or
    /// down is a floor or ceiling and is skipped.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        //If rheo isnt standing upon something and hits the wall and its not the wall its standing on
        if (!characterController.isGrounded)
        {
            if (hit.gameObject.tag == "Wall")
            {
                if (!AlmostEqual(hit.normal, transform.up, 0.1f) && !AlmostEqual(hit.normal, -transform.up, 0.1f))
                {
                    // Every side hit is recorded for the leeway check, including hits on the wall
                    // already remembered.
                    thisFramesHits.Add(hit);
                    // Only a wall object different from lastHit starts a new stick, tilt and wall
                    // pose. Touching the same wall again adds nothing more until landing clears
                    // lastHit.
                    if (lastHit == null || !lastHit.gameObject.Equals(hit.gameObject))
                    {
                        // The normal points from the wall toward the player, so this is a
                        // full-speed vector away from the wall.
                        forbiddenMove = hit.normal * movementSpeed;
                        canWallJump = true;
                        stuckToWall = true;
                        lastHit = hit;

                        //Rotate camera accordingly and a little
                        if (AlmostEqual(transform.right, hit.normal, 1f))
                        {
                            targetCamTilt = Quaternion.Euler(0.0f, 0.0f, -10.0f);

                            sounder.PlayWallSound(-1);

                            rheaAnim.SetBool("idle", false);
                            rheaAnim.SetBool("forward", false);
                            rheaAnim.SetBool("forwardRight", false);
                            rheaAnim.SetBool("forwardLeft", false);
                            rheaAnim.SetBool("jumping", false);
                            rheaAnim.SetBool("fall", false);
                            rheaAnim.SetBool("wallJumpLeft", true);
                            rheaAnim.SetBool("wallJumpRight", false);
                            rheaAnim.SetBool("strafeLeft", false);
                            rheaAnim.SetBool("strafeRight", false);
                            rheaAnim.SetBool("back", false);
                            rheaAnim.SetBool("backRight", false);
                            rheaAnim.SetBool("backLeft", false);
                            rheaAnim.SetBool("fire", false);
                            rheaAnim.SetBool("fireDeath", false);
                            rheaAnim.SetBool("land", false);
                        }
                        else
                        {
                            targetCamTilt = Quaternion.Euler(0.0f, 0.0f, 10.0f);

                            sounder.PlayWallSound(1);

                            rheaAnim.SetBool("idle", false);
                            rheaAnim.SetBool("forward", false);
                            rheaAnim.SetBool("forwardRight", false);
                            rheaAnim.SetBool("forwardLeft", false);
                            rheaAnim.SetBool("jumping", false);
                            rheaAnim.SetBool("fall", false);
                            rheaAnim.SetBool("wallJumpLeft", false);
                            rheaAnim.SetBool("wallJumpRight", true);
                            rheaAnim.SetBool("strafeLeft", false);
                            rheaAnim.SetBool("strafeRight", false);
                            rheaAnim.SetBool("back", false);
                            rheaAnim.SetBool("backRight", false);
                            rheaAnim.SetBool("backLeft", false);
                            rheaAnim.SetBool("fire", false);
                            rheaAnim.SetBool("fireDeath", false);
                            rheaAnim.SetBool("land", false);
                        }

                    }
                }
            }
        }



    }

    //Running into the trigger on the road the extra chatter is on
    void OnTriggerEnter(Collider other)
    {
        // Destroying the trigger first means each dialog trigger fires its line only once.
        if (other.transform.tag == "DialogTrigger")
        {

            Destroy(other.gameObject);
            GameObject.Find("TutorialVOPlayer").GetComponent<TutorialVO>().PlayDialog();
        }
    }

    /// <summary>
    /// Reloads the active scene by its name after a zero-second wait.
    /// </summary>
    IEnumerator WaitAndThenRestart()
    {
        yield return new WaitForSeconds(0f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }


    public bool getCanWallJump()
    {
        return canWallJump;
    }

    /// <summary>
    /// Toggles the camera through CameraController, leaves first person, zeroes the Rigidbody
    /// velocity and puts the player at (0,1,0) with no rotation. It also resets the first child's
    /// local pose and restarts the BuildingUIScript on canvasOnThisLevel, which must be assigned.
    /// </summary>
    public void DieAndRetry()
    {
        GameManager.managerInstance.GetComponent<CameraController>().ToggleCam();
        GameManager.managerInstance.SetNotFirstPerson();
        RB.velocity = Vector3.zero;
        transform.position = new Vector3(0, 1, 0);
        transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        transform.GetChild(0).transform.localPosition = new Vector3(0.0f, 1.7f, 0.0f);
        transform.GetChild(0).transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        canvasOnThisLevel.GetComponent<BuildingUIScript>().Restart();
    }


    /// <summary>
    /// Per-axis box test, not a distance. Points differing by 0.1 on all three axes still count as
    /// equal with precision 0.1.
    /// </summary>
    public static bool AlmostEqual(Vector3 v1, Vector3 v2, float precision)
    {
        bool almostEqual = true;
        if (Mathf.Abs(v1.x - v2.x) > precision) almostEqual = false;
        if (Mathf.Abs(v1.y - v2.y) > precision) almostEqual = false;
        if (Mathf.Abs(v1.z - v2.z) > precision) almostEqual = false;
        return almostEqual;
    }
    /// <summary>
    /// True when the absolute difference is at most precision.
    /// </summary>
    public static bool AlmostEqualFloat(float f1, float f2, float precision)
    {
        bool almostEqual = true;
        if (Mathf.Abs(f1 - f2) > precision) almostEqual = false;
        if (Mathf.Abs(f2 - f1) > precision) almostEqual = false;
        return almostEqual;
    }

    /// <summary>
    /// Recounts from zero on each call. Only objects tagged "Map" that carry a DragHandler and
    /// whose parent holds a DragSlot are counted, so each such object needs a parent.
    /// </summary>
    public void Score()
    {
        GameManager.managerInstance.piecesUsed = 0;
        GameObject[] objectsWithDragHandler = GameObject.FindGameObjectsWithTag("Map");
        for (int i = 0; i < objectsWithDragHandler.Length; i++)
        {
            if (objectsWithDragHandler[i].gameObject.GetComponent<DragHandler>())
            {
                if (objectsWithDragHandler[i].transform.parent.GetComponent<DragSlot>())
                {
                    GameManager.managerInstance.piecesUsed++;
                }
            }
        }
    }

}
