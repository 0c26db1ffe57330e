/*
 * Flashes the object's SpriteRenderer in an endless loop, 0.1 seconds shown then 0.1 seconds
 * hidden, started each time the component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Blink : MonoBehaviour
{
    SpriteRenderer r;
    void OnEnable()
    {
        r = gameObject.GetComponent<SpriteRenderer>();
        
        StartCoroutine(blink());
    }
    
    void Update()
    {
    }
    
    IEnumerator blink() {
        while (true) {
            r.enabled = true;
            yield return new WaitForSeconds(0.1f);
            
            r.enabled = false;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
