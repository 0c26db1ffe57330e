/*
 * Guards a post at its starting position. Within 1 unit of the post it turns in place through the
 * angles in rotations, one after another. Farther away it steers back to the post with torque and
 * force, and the sequence coroutine pauses. When it hits a cactus, it hinges itself there and
 * hands off to a BugDie that waters that cactus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BugSequenceSentry : MonoBehaviour
{
    public float[] rotations;
    public float tBetweenSequenceChange;
    private float targetRotation;
    private int currentIndex;
    private Vector3 startPos;
    public float movementSpeed = 1.0f;
    private bool sequence = true;

    void Start()
    {
        startPos = transform.position;
        StartCoroutine(setTargetRotation());
    }

    void Update()
    {
        if (Vector3.Distance(transform.position, startPos) > 1) {
            sequence = false;
            // Atan2 of post-to-bug plus 90 is the z rotation whose up axis faces the post, so the
            // force drives it home.
            float angle = Mathf.Atan2(transform.position.y - startPos.y, transform.position.x - startPos.x)*Mathf.Rad2Deg;
            angle += 90;
            rigidbody2D.AddTorque(Mathf.Sign(Mathf.DeltaAngle(transform.eulerAngles.z, angle)) * 2 );
            rigidbody2D.AddForce(transform.up * movementSpeed);
        } else {
            sequence = true;
            // The same +90 offset is applied, so for an entry r the up axis ends at r+180 degrees;
            // r = 0 gives z 90, and the bug faces -x.
            rigidbody2D.AddTorque(Mathf.Sign(Mathf.DeltaAngle(transform.eulerAngles.z, targetRotation+90)) * 2 );
        }


    }
    
    IEnumerator setTargetRotation() {
       while(true) {
            // Polls each physics step while the bug is away, so the index does not advance during
            // the trip back.
            while(!sequence) { yield return new WaitForFixedUpdate(); }

            // Each entry is held for tBetweenSequenceChange, then nudged +10 and then -10 for a
            // fifth of that each; with r = 45 and 2 seconds, that is 45 for 2s, 55 for 0.4s and 35
            // for 0.4s.
            targetRotation = rotations[currentIndex];
            currentIndex ++;
            if (currentIndex >= rotations.Length) { currentIndex = 0; }

            yield return new WaitForSeconds(tBetweenSequenceChange);

            targetRotation += 10;
            yield return new WaitForSeconds(tBetweenSequenceChange * 0.2f);

            targetRotation -= 20;
            yield return new WaitForSeconds(tBetweenSequenceChange * 0.2f);
       }
    }
    
         void OnCollisionEnter2D(Collision2D other) {
        // Unity delivers collisions to disabled components, so enabled stops a second hinge after
        // hand-off.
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
            
            // BugDie reads driveCactus only in Update, so assigning it after AddComponent is in
            // time.
            bd.driveCactus = other.collider.attachedRigidbody.gameObject.GetComponent<DriveCactus>();
            
            bd.enabled = true;
            enabled=false;
        } 
     }
}
