/*
 * Slides a marker vertically along a GUI track in proportion to the player's height between
 * worldStart and worldEnd. Halfway up puts it midway, and Lerp clamps past the ends.
 */
using UnityEngine;

public class ProgressFlag : MonoBehaviour
{
    public Transform worldStart, worldEnd;
    public Transform guiStart, guiEnd;
    
    public Transform player;
    
    void Start()
    {
    }
    
    void Update()
    {
        float w = (player.position.y - worldStart.position.y) / (worldEnd.position.y - worldStart.position.y);
        float gui = Mathf.Lerp(guiStart.position.y, guiEnd.position.y, w);
        transform.position = new Vector3 (transform.position.x, gui, transform.position.z);
    }
}
