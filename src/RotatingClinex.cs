/*
 * Spins the object about the world z axis through its own position at 400 degrees per second.
 */
using UnityEngine;

public class RotatingClinex : MonoBehaviour
{    
    void FixedUpdate()
    {
        transform.RotateAround(transform.position, Vector3.forward, 400 * Time.deltaTime);
    }
}
