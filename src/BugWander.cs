/*
 * Wanders at random: a per-bug Perlin seed varies the torque smoothly over time while a constant
 * forward force pushes. Hitting anything other than a cactus kicks it around and shoves it
 * backward. Hitting a cactus hinges it there and hands off to BugDie.
 */
using System;
using UnityEngine;

public class BugWander : MonoBehaviour
{
    private float rSeed;
    public float r = 40f;
    public float rSpeed = 2f;
    public float moveSpeed = 2f; 

    void Start()
    {
        // A random seed offsets the noise lookup, so bugs started together turn differently.
        rSeed = UnityEngine.Random.Range(0f, 100f);
    }
    
    
    void Update()
    {
        // PerlinNoise returns about 0..1; subtracting 0.5 centres it, so with r = 40 the torque
        // swings about ±20.
        rigidbody2D.AddTorque(r * (Mathf.PerlinNoise(0, rSeed + Time.time * rSpeed) - 0.5f));
        rigidbody2D.AddForce(new Vector2(transform.up.x, transform.up.y) * moveSpeed);
    }
    
    void OnCollisionEnter2D(Collision2D other) {
        if(other.collider.attachedRigidbody != null && other.collider.attachedRigidbody.gameObject.tag == "Cactus" && enabled) {
            HingeJoint2D hinge = gameObject.AddComponent<HingeJoint2D>();
            hinge.connectedBody = other.collider.attachedRigidbody;
            hinge.anchor = transform.InverseTransformPoint(other.contacts[0].point);
            hinge.connectedAnchor = other.collider.attachedRigidbody.transform.InverseTransformPoint(other.contacts[0].point);
            hinge.useLimits = true;
            BugDie bd = gameObject.GetComponent<BugDie>();
            if(bd == null) {
                bd = gameObject.AddComponent<BugDie>();
            }
            bd.driveCactus = other.collider.attachedRigidbody.gameObject.GetComponent<DriveCactus>();
            
            bd.enabled = true;
            enabled=false;
        } else {
            rigidbody2D.AddTorque(270 * (Mathf.PerlinNoise(0, rSeed + Time.time * rSpeed) - 0.5f));
            // The backward push is 50 times moveSpeed, which bounces the bug off walls and other
            // bugs.
            rigidbody2D.AddForce(new Vector2(transform.up.x, transform.up.y) * -moveSpeed * 50);
        }
     }
}
