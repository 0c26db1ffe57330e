/*
 * Patrols pathPoints in a loop, starting at startingTarget and steering by torque and forward
 * force. When it hits a cactus, it hinges itself there, stops steering and hands off to a BugDie
 * that waters that cactus.
 */
using UnityEngine;

public class BugFollowPoints : MonoBehaviour
{
    
    private Transform currentTarget;
    public Transform[] pathPoints;
    public int startingTarget;
    private int index;
    
    private bool stuck;
    public float movementSpeed = 2;

    void Start()
    {
        currentTarget = pathPoints[startingTarget];
        index = startingTarget;
    }
    
    
    void Update()
    {
        if (stuck) { return; }
        
        // Same heading rule as the chasing code: atan2 of target-to-bug plus 90 is the z rotation
        // whose up axis faces the point.
        float angle = Mathf.Atan2(transform.position.y - currentTarget.position.y, transform.position.x - currentTarget.position.x)*Mathf.Rad2Deg;
        angle += 90;
        rigidbody2D.AddTorque(Mathf.Sign(Mathf.DeltaAngle(transform.eulerAngles.z, angle)) * 2 );
        rigidbody2D.AddForce(transform.up * movementSpeed);
        
        // Arrival is a 0.2 box on x and y, not a circle, so an offset of (0.15, 0.19) counts as
        // reached.
        if (Mathf.Abs(currentTarget.position.x - transform.position.x) <= 0.2f) {
            if (Mathf.Abs(currentTarget.position.y - transform.position.y) <= 0.2f) {
                index ++;
                // Wraps to index 0 after the last point, so the path loops.
                if (index >= pathPoints.Length) {
                    index = 0;
                }
                
                currentTarget = pathPoints[index];
            }
        }
    }
    
    void OnCollisionEnter2D(Collision2D other) {
        if(other.collider.attachedRigidbody != null && other.collider.attachedRigidbody.gameObject.tag == "Cactus" && enabled) {
            HingeJoint2D hinge = gameObject.AddComponent<HingeJoint2D>();
            hinge.connectedBody = other.collider.attachedRigidbody;
            hinge.anchor = transform.InverseTransformPoint(other.contacts[0].point);
            hinge.connectedAnchor = other.collider.attachedRigidbody.transform.InverseTransformPoint(other.contacts[0].point);
            hinge.useLimits = true;
            stuck = true;
            // Reuses an existing BugDie or adds one; RequireComponent makes AddComponent also
            // supply the AudioSource it needs.
            BugDie bd = gameObject.GetComponent<BugDie>();
            if(bd == null) {
                bd = gameObject.AddComponent<BugDie>();
            }
            // BugDie reads driveCactus only in its Update, so setting it after AddComponent has
            // already run OnEnable still takes effect in time.
            bd.driveCactus = other.collider.attachedRigidbody.gameObject.GetComponent<DriveCactus>();
            
            bd.enabled = true;
            enabled=false;
        } 
     }
}
