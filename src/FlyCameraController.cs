using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FlyCameraController : MonoBehaviour
{
    private Camera camera;

    private float mainSpeed = 10.0f; //regular speed
    private float shiftAdd = 250.0f; //multiplied by how long shift is held.  Basically running
    private float maxShift = 1000.0f; //Maximum speed when holdin gshift
    private float camSens = 0.125f; //How sensitive it with mouse
    private Vector3 lastMouse = new Vector3(255, 255, 255); //kind of in the middle of the screen, rather than at the top (play)
    private float totalRun = 1.0f;

    void Start () {
        camera = GetComponent<Camera>();

        Debug.Log("displays connected: " + Display.displays.Length);
        bool didSetDisplay = false;
        string[] commandLineArgs = System.Environment.GetCommandLineArgs();
        for (int argIndex = 0; argIndex < commandLineArgs.Length; argIndex++)
        {
            string arg = commandLineArgs[argIndex];
            // "-flyCamera N" targets display N; a missing or bad number falls back to 1, and a
            // negative number or too few displays fall back to display 1.
            if (arg == "-flyCamera")
            {
                int index = 1;
                if (commandLineArgs.Length > argIndex + 1 && int.TryParse(commandLineArgs[argIndex + 1], out index) == false)
                {
                    index = 1;
                }

                if (index >= 0 && Display.displays.Length > index)
                {
                    camera.targetDisplay = index;
                    Display.displays[index].Activate();
                    didSetDisplay = true;
                }
                else if (Display.displays.Length > 1)
                {
                    Display.displays[1].Activate();
                    camera.targetDisplay = 1; // 0 = default displayport
                    didSetDisplay = true;
                }
            }

        }

        // Outside the editor, without a second display the camera is removed so it never draws
        // over the main view.
        if (!Application.isEditor && didSetDisplay == false)
        {
            Destroy(gameObject);
        }
    }
	
	void Update () {
        // lastMouse holds last frame's mouse position; the delta becomes pitch from y and yaw from
        // x, scaled by camSens.
        lastMouse = Input.mousePosition - lastMouse;
        lastMouse = new Vector3(-lastMouse.y * camSens, lastMouse.x * camSens, 0);
        lastMouse = new Vector3(transform.eulerAngles.x + lastMouse.x, transform.eulerAngles.y + lastMouse.y, 0);
        transform.eulerAngles = lastMouse;
        lastMouse = Input.mousePosition;
        //Mouse  camera angle done.  

        //Keyboard commands
        Vector3 p = GetBaseInput();
        if (Input.GetKey(KeyCode.LeftShift))
        {
            // Holding shift builds speed over time, e.g. after 2s of run p is 3*250 per axis,
            // capped at 1000.
            totalRun += Time.unscaledDeltaTime;
            p = p * totalRun * shiftAdd;
            p.x = Mathf.Clamp(p.x, -maxShift, maxShift);
            p.y = Mathf.Clamp(p.y, -maxShift, maxShift);
            p.z = Mathf.Clamp(p.z, -maxShift, maxShift);
        }
        else
        {
            // Halving each frame without shift drops run back to 1 quickly.
            totalRun = Mathf.Clamp(totalRun * 0.5f, 1f, 1000f);
            p = p * mainSpeed;
        }

        // Unscaled time keeps the camera moving when the game is paused or slowed.
        p = p * Time.unscaledDeltaTime;
        Vector3 newPosition = transform.position;
        // Space keeps the old height, so movement stays level on X and Z.
        if (Input.GetKey(KeyCode.Space))
        { //If player wants to move on X and Z axis only
            transform.Translate(p);
            newPosition.x = transform.position.x;
            newPosition.z = transform.position.z;
            transform.position = newPosition;
        }
        else
        {
            transform.Translate(p);
        }
    }

    private Vector3 GetBaseInput()
    { //returns the basic values, if it's 0 than it's not active.
        Vector3 p_Velocity = new Vector3();
        if (Input.GetKey(KeyCode.W))
        {
            p_Velocity += new Vector3(0, 0, 1);
        }
        if (Input.GetKey(KeyCode.S))
        {
            p_Velocity += new Vector3(0, 0, -1);
        }
        if (Input.GetKey(KeyCode.A))
        {
            p_Velocity += new Vector3(-1, 0, 0);
        }
        if (Input.GetKey(KeyCode.D))
        {
            p_Velocity += new Vector3(1, 0, 0);
        }
        if (Input.GetKey(KeyCode.E))
        {
            // World up and down are converted to local so E and Q rise and fall straight
            // regardless of pitch.
            p_Velocity += transform.InverseTransformDirection(Vector3.up);
        }
        if (Input.GetKey(KeyCode.Q))
        {
            p_Velocity += transform.InverseTransformDirection(Vector3.down);
        }
        return p_Velocity;
    }
}
