using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;

    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    private static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // This is really dependent on the model and can be changed accordingly.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        // Basic input code
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // Torque is about local X: Up spins it negative, Down spins it positive.
            // ForceMode.Acceleration ignores the body's mass.
            m_Rigidbody.AddRelativeTorque(new Vector3(-1.0f * acceleration, 0.0f, 0.0f), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1.0f * acceleration, 0.0f, 0.0f), ForceMode.Acceleration);
        }

        // The renderer material has a custom shader on it that uses a `_MotionAmount` variable to create fake motion
        // vectors (as the object isn't moving but rather the camera is)
        var planarVelocity = -m_Rigidbody.angularVelocity.x / 100f;

        if (motionVectorRenderer)
        {
            // Reading .material gives this renderer its own copy of the material.
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(planarVelocity, -0.25f, 0.25f));
        }
    }
}
