using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;
    private Rigidbody m_Rigidbody;

    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Increase the max angular Velocity for better results
        m_Rigidbody.maxAngularVelocity = 100;
    }

    void Update()
    {
        // Press the up key to apply torque on the wheel
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0, 0), ForceMode.VelocityChange);
        }
        //Press the down key to apply torque on the wheel
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0, 0), ForceMode.VelocityChange);
        }

        // Get the clamped angular velocity
        // (Rotation speed is too fast so the result won't show well with motion vector)
        float motionAmount = (-m_Rigidbody.angularVelocity.x / 100f);

        // Send it to the shader (let's make it a strong motion for a nice exagerated effect)
        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
        }
    }
}
