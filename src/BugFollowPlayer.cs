/*
 * Chases target after being enabled. It first spawns a bang marker and waits 0.8 seconds, then
 * steers toward target each frame with torque and forward force. If target gets farther than
 * maxDist, it spawns a query marker and, a second later, hands control back to watchScript and
 * idleBehavior and disables itself. If it touches a cactus while enabled, it hinges itself to the
 * contact point, points slurpScript at that cactus and disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BugFollowPlayer : MonoBehaviour
{
    public Transform target;
    private float movementSpeed = 6;
    public float maxDist = 3;
    
    private bool completedStartAnim;
    
    public GameObject bang, query;
    public MonoBehaviour idleBehavior;
    
    private bugWatchForPlayer watchScript;
    private bugSlurpJuice slurpScript;
    
    void Start()
    {
        watchScript = gameObject.GetComponent<bugWatchForPlayer>();
        slurpScript = gameObject.GetComponent<bugSlurpJuice>();
    }
    
    /// <summary>
    /// Runs only after giving up the chase; watchScript is fetched in Start, so a bugWatchForPlayer
    /// component must sit on the same object.
    /// </summary>
    IEnumerator waitForQuery() {
        completedStartAnim = false;
        GameObject b = Instantiate(query) as GameObject;
        b.transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
        yield return new WaitForSeconds(1.0f);
        watchScript.enabled = true;
        idleBehavior.enabled = true;
        enabled = false;
    }    
    
    
    /// <summary>
    /// Keeps steering off for 0.8 seconds after each enable, while the bang marker shows.
    /// </summary>
    IEnumerator waitForStart() {
        yield return new WaitForSeconds(0.8f);
        completedStartAnim = true;
    }
    
    void OnEnable() {
        completedStartAnim = false;
        idleBehavior.enabled = false;
        GameObject b = Instantiate(bang) as GameObject;
        b.transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
        StartCoroutine(waitForStart());
    }
    
    void Update()
    {
        if (completedStartAnim) {
            // The atan2 angle of the vector from target to bug, plus 90, is the z rotation whose
            // up axis faces the target; for a target straight above, the angle is -90, which gives
            // 0 and up is +y.
            float angle = Mathf.Atan2(transform.position.y - target.position.y, transform.position.x - target.position.x)*Mathf.Rad2Deg;
            angle += 90;
            // DeltaAngle gives the signed shortest turn in -180..180; only its sign is used, so a
            // fixed torque of 2 turns the bug the shorter way.
            rigidbody2D.AddTorque(Mathf.Sign(Mathf.DeltaAngle(transform.eulerAngles.z, angle)) * 2 );
            rigidbody2D.AddForce(transform.up * movementSpeed);
            
            // Beyond maxDist the bug gives up; waitForQuery clears completedStartAnim at once, so
            // it starts only once.
            if (Vector3.Distance(target.position, transform.position) > maxDist) {
                Debug.Log (Vector3.Distance(target.position, transform.position));
                StartCoroutine(waitForQuery());
            }
        }
    }
    
     void OnCollisionEnter2D(Collision2D other) {
         // Unity still sends collision messages to disabled components, so enabled is checked to
         // keep a bug that has stopped chasing from latching on.
         if(other.collider.attachedRigidbody != null && other.collider.attachedRigidbody.gameObject.tag == "Cactus" && enabled) {
            slurpScript.target = other.collider.attachedRigidbody.gameObject;
            slurpScript.enabled = true;
            
            HingeJoint2D hinge = gameObject.AddComponent<HingeJoint2D>();
            hinge.connectedBody = other.collider.attachedRigidbody;
            // The contact point is converted into each body's local space, so the joint holds both
            // bodies where they touched.
            hinge.anchor = transform.InverseTransformPoint(other.contacts[0].point);
            hinge.connectedAnchor = other.collider.attachedRigidbody.transform.InverseTransformPoint(other.contacts[0].point);
            enabled = false;
        } 
     }
}
