/*
 * Refills cacti standing in this trigger and shrinks while it gives water. Tracked rigidbodies
 * come from enter and exit events. Once its scale magnitude falls to 7 or less, it drains itself
 * to zero. The refill coroutine then waits 3 seconds, spawns a cloud above, regrows the pond to
 * its start scale, and finally shrinks and destroys the cloud.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pond : MonoBehaviour
{
    private List<Rigidbody2D> Cacti;
    public GameObject cloudPuff;
    private Vector3 startScale;
    private bool refillingFlag;
    public float waterGive = 1f;
    
    void Start()
    {
        Cacti = new List<Rigidbody2D>();
        startScale = transform.localScale;
    }
    
    void Update()
    {
        foreach (Rigidbody2D rb in Cacti) {
            // Skips rigidbodies destroyed while inside the pond.
            if (rb != null) {
                DriveCactus d = rb.GetComponent<DriveCactus>();
                if (d != null) {
                    // The pond shrinks only when addWater returns true, so full cacti cost it
                    // nothing.
                    if (d.addWater(waterGive * Time.deltaTime)) {
                        transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.zero, 2 * Time.deltaTime);
                    }
                }                
            }
        }
        // Uses the scale vector's length: (4,4,4) gives about 6.93, which is under 7, so the pond
        // then drains at 3 units per second.
        if (transform.localScale.magnitude <= 7 && !refillingFlag) {
            transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.zero, 3 * Time.deltaTime);
        }
        
        // MoveTowards lands exactly on zero, so equality works, and refillingFlag stops the
        // coroutine from being started again.
        if (transform.localScale.magnitude == 0 && !refillingFlag) {
            StartCoroutine(refill());
            
        }
    }
    
    IEnumerator refill() {
        refillingFlag = true;
        yield return new WaitForSeconds(3);
        
        GameObject cloud = Instantiate(cloudPuff) as GameObject;
        Vector3 cloudPos = transform.position;
        cloudPos.y +=  4;
        cloudPos.z -= 4;
        cloud.transform.position = cloudPos;
        
        while (transform.localScale != startScale) {
            transform.localScale = Vector3.MoveTowards(transform.localScale, startScale, 3 * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        
        while (cloud.transform.localScale != Vector3.one * 0.25f) {
            cloud.transform.localScale = Vector3.MoveTowards(cloud.transform.localScale, Vector3.one * 0.25f, 3 * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        Destroy(cloud);
        refillingFlag = false;
    }
    
    void OnTriggerEnter2D(Collider2D other) {
        // Contains stops a cactus with several colliders from being listed twice.
        if(!Cacti.Contains(other.attachedRigidbody) && other.attachedRigidbody.gameObject.tag == "Cactus") {
            Cacti.Add (other.attachedRigidbody);
            
        }
    }
    
    void OnTriggerExit2D(Collider2D other) {
        // The first of a cactus's colliders to exit removes it, even while its other colliders
        // remain inside.
        if(Cacti.Contains(other.attachedRigidbody)) {
            Cacti.Remove(other.attachedRigidbody);
            
        }
    }
}
