using UnityEngine;

public class bugSlurpJuice : MonoBehaviour
{
    public GameObject target;
    public float slurpRate = 0.25f;
    
    void Update()
    {
        DriveCactus cactus = target.GetComponent<DriveCactus>();
        
        // A dead cactus is let go, and the bug goes back to watching and idling.
        if (cactus.dead) {
            Destroy(gameObject.GetComponent<HingeJoint2D>());
            gameObject.GetComponent<bugWatchForPlayer>().enabled = true;
            gameObject.GetComponent<BugFollowPlayer>().idleBehavior.enabled = true;
            enabled = false;
            return;
        }
        
        // Drinks slurpRate per second from each side, none below 0.
        for (int i = 0; i != cactus.water.Length; i++) {
            cactus.water[i] = Mathf.MoveTowards(cactus.water[i], 0, slurpRate * Time.deltaTime);
        }
    }
}
