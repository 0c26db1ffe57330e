/*
 * Moves this object to transToFollow each frame. It snaps when lerpSpeed is zero; otherwise it
 * closes that fraction of the gap, so 0.2 covers 20%.
 */
using UnityEngine;

public class FollowTransform : MonoBehaviour
{
    public Transform transToFollow;
    public float lerpSpeed;
    void Start()
    {
    }
    
    
    void Update()
    {
        if (lerpSpeed == 0) {
            transform.position = transToFollow.position;
        } else {
            transform.position = Vector3.Lerp(transform.position, transToFollow.position, lerpSpeed);
        }
    }
}
