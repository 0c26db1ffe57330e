/*
 * Destroys its game object t seconds after Start; t is read when the wait begins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KillSelf : MonoBehaviour
{
    public float t = 3;
    IEnumerator killInTime() {
        yield return new WaitForSeconds(t);
        Destroy(this.gameObject);
    }
    void Start()
    {
        StartCoroutine(killInTime());
    }
    
    void Update()
    {
    }
}
