/*
 * The first cactus to leave this trigger is marked winner; finish is static, so it is shared by
 * every FinishLine and later cacti are ignored.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour
{
    public static bool finish = false;
    void Start()
    {
    }
    
    void Update()
    {
    }
        
        void OnTriggerExit2D(Collider2D other) {
            if (!finish && other.attachedRigidbody != null && other.attachedRigidbody.gameObject.tag == "Cactus") {
                finish = true;
                other.attachedRigidbody.GetComponent<DriveCactus>().winner = true;
            }
        }
}
