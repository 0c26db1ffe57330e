/*
 * Eases the object upward by travel and grows it toward finalScaleMod times its starting scale,
 * each frame closing 10% of the remaining gap, so the motion slows and never quite arrives.
 */
using UnityEngine;

public class Bang : MonoBehaviour
{
    private float startY;
    private float endY;
    private Vector3 startScale;
    public float travel = 0.6f;
    public float finalScaleMod = 1.3f;
    void Start()
    {
        startScale = transform.localScale;
        
        startY = transform.position.y;
        endY = startY + travel;
    }
    
    void Update()
    {
        transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, endY, transform.position.z), 0.1f);
        transform.localScale = Vector3.Lerp(transform.localScale, startScale * finalScaleMod, 0.1f);
    }
}
