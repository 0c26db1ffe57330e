/*
 * Applies torque of rotation per second to the rigidbody, scaled by frame time.
 */
using UnityEngine;

public class ConstantRotate : MonoBehaviour
{
    public float rotation;
    void Start()
    {
    }
    
    void Update()
    {
        rigidbody2D.AddTorque(rotation * Time.deltaTime);
    }
}
