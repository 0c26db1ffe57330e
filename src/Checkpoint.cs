/*
 * Records a cactus's current position as its respawn point the first time that cactus leaves this
 * trigger. The list makes each checkpoint count once per cactus, so passing back through does not
 * move the spawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    private List<GameObject> CactiAlreadySet;
    void Start()
    {
        CactiAlreadySet = new List<GameObject>();
    }

    void Update()
    {
    }
    
    
    void OnTriggerExit2D(Collider2D other) {
        if(other.attachedRigidbody != null && other.attachedRigidbody.gameObject.tag == "Cactus" && !CactiAlreadySet.Contains(other.attachedRigidbody.gameObject)) {
            DriveCactus dc = other.attachedRigidbody.gameObject.GetComponent<DriveCactus>();
            dc.setSpawnPosition(dc.gameObject.transform.position, true);
            CactiAlreadySet.Add(other.attachedRigidbody.gameObject);
        }
    }
}
