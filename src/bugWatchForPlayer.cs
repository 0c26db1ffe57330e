using UnityEngine;

public class bugWatchForPlayer : MonoBehaviour
{
    /// <summary>
    /// A cactus entering the line of sight starts the chase; BugFollowPlayer turns watching back on
    /// when it gives up.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other) {
        if(other.attachedRigidbody != null && other.attachedRigidbody.gameObject.tag == "Cactus" && enabled) {
            BugFollowPlayer follow = gameObject.GetComponent<BugFollowPlayer>();
            follow.target = other.attachedRigidbody.transform;
            follow.enabled = true;
            enabled = false;
        }
    }
}
