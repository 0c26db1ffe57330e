/*
 * Rocks the z rotation around its starting angle by up to angle degrees each way, in local or
 * world space, and sets x and y rotation to zero. At speed 1, one full swing takes about 6.3
 * seconds.
 */
using UnityEngine;

public class JitterRotation : MonoBehaviour
{
    public bool useLocal;
    private float startAngle;
    public float angle = 6;
    public float speed = 1;

    void Start()
    {
        if (useLocal) {
            startAngle = transform.localEulerAngles.z;
        } else {
            startAngle = transform.eulerAngles.z;
        }
    }
    
    void Update()
    {   
        float newAngle = startAngle;
        newAngle += angle * Mathf.Sin(Time.time * speed);
        
        if (useLocal) {
            transform.localEulerAngles = new Vector3(0,0,newAngle);
        } else {
            transform.eulerAngles = new Vector3(0,0,newAngle);
        }
    }
}
