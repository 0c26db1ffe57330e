/*
 * Plays out a bug's death once it is pinned to a cactus. The bug swells toward three times unit
 * scale while the inflate clip plays. It then pops with guts particles and hidden sprites, and
 * feeds water to driveCactus while the pop sounds. The elapsed time t picks the stage, and the
 * object is destroyed after the inflate and pop lengths together.
 */
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class BugDie : MonoBehaviour
{
    private float t;
    
    public AudioClip inflate;
    public AudioClip pop;
    
    private SpriteRenderer[] renderers;
    
    public GameObject gutsParticles;
    
    public DriveCactus driveCactus;
    public float waterGive = 1f;
    
    void Start()
    {
    }

    void OnEnable()
    {
        // Direct children fill slots 0 to childCount-1, and the object's own renderer takes the
        // final slot.
        renderers = new SpriteRenderer[transform.childCount + 1];
        int id = 0;
        foreach (Transform child in transform) {
            renderers[id] = child.gameObject.GetComponent<SpriteRenderer>();
            
            if(child.gameObject.tag == "LineOfSight") { child.gameObject.SetActive(false); }
            id++;
        }
        renderers[transform.childCount] = gameObject.GetComponent<SpriteRenderer>();
        audio.clip = inflate;
        audio.Play();
    }
    
    void Update()
    {
        // Closes 1% of the gap to scale 3 each frame, so the swelling is gradual and frame-rate
        // bound.
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one * 3, 0.01f);
        
        t += Time.deltaTime;
        
        if (t >= inflate.length + pop.length) { Destroy(this.gameObject); }
        else if (t >= inflate.length && !audio.isPlaying) {
            //ok, time to pop  
            
            audio.clip = pop;
            audio.Play();
            
            GameObject g = Instantiate(gutsParticles) as GameObject;
            Vector3 pos = transform.position;
            pos.z += 10;
            g.transform.position = pos;
            
            foreach (SpriteRenderer s in renderers) {
                s.enabled = false;
            }
            
            
        } else if (t >= inflate.length) {
            // Reached while the pop clip is still playing, so water flows for roughly the pop's
            // duration, scaled by frame time.
            driveCactus.addWater(waterGive * Time.deltaTime);
        }
    }
}
