using UnityEngine;

/// <summary>
/// Mouse look on the player's cameras. Pitches its own object and turns the player (its parent)
/// about up, so Movement runs where the camera looks. Sensitivity, smoothing, inversion and clamping
/// are read from GameManager every frame, so the options take effect at once. CharTEST destroys and
/// adds it afresh after every restart, so it holds no inspector values and takes its starting
/// orientation when it starts.
/// </summary>
public class SimpleSmoothMouseLook : MonoBehaviour
{
    private Vector2 mouseAbsolute;
    private Vector2 smoothMouse;

    private Quaternion targetOrientation;
    private Quaternion targetCharacterOrientation;

    void Start()
    {
        targetOrientation = transform.localRotation;
        targetCharacterOrientation = transform.parent.localRotation;
    }

    void Update()
    {
        // Only while running; the pointer is free in the build phase and while paused.
        if (!GameManager.managerInstance.firstPerson || GameManager.managerInstance.pause)
        {
            return;
        }

        Vector2 sensitivity = GameManager.managerInstance.sensitivity;
        Vector2 smoothing = GameManager.managerInstance.smoothing;
        Vector2 clampInDegrees = GameManager.managerInstance.clampInDegrees;

        Vector2 mouseDelta = new Vector2(Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y"));
        if (GameManager.managerInstance.invertX)
        {
            mouseDelta.x = -mouseDelta.x;
        }
        if (GameManager.managerInstance.invertY)
        {
            mouseDelta.y = -mouseDelta.y;
        }

        // Scaled by sensitivity and smoothing, then eased in: each frame covers 1 / smoothing of the
        // way to the new delta.
        mouseDelta = new Vector2(mouseDelta.x * sensitivity.x * smoothing.x, mouseDelta.y * sensitivity.y * smoothing.y);
        smoothMouse.x = Mathf.Lerp(smoothMouse.x, mouseDelta.x, 1.0f / smoothing.x);
        smoothMouse.y = Mathf.Lerp(smoothMouse.y, mouseDelta.y, 1.0f / smoothing.y);
        mouseAbsolute += smoothMouse;

        // A clamp of 360 or more leaves that axis free.
        if (GameManager.managerInstance.clampMove)
        {
            if (clampInDegrees.x < 360.0f)
            {
                mouseAbsolute.x = Mathf.Clamp(mouseAbsolute.x, -clampInDegrees.x * 0.5f, clampInDegrees.x * 0.5f);
            }
            if (clampInDegrees.y < 360.0f)
            {
                mouseAbsolute.y = Mathf.Clamp(mouseAbsolute.y, -clampInDegrees.y * 0.5f, clampInDegrees.y * 0.5f);
            }
        }

        // The roll comes from wall contact, which Movement eases into currentCamTilt.
        Quaternion tilt = Quaternion.identity;
        Movement movement = transform.parent.GetComponent<Movement>();
        if (movement)
        {
            tilt = movement.currentCamTilt;
        }

        // Mouse up looks up, which is a negative turn about the camera's right.
        transform.localRotation = targetOrientation * Quaternion.Euler(-mouseAbsolute.y, 0.0f, 0.0f) * tilt;
        transform.parent.localRotation = Quaternion.AngleAxis(mouseAbsolute.x, Vector3.up) * targetCharacterOrientation;
    }
}
