/*
 * Keeps a single looping music player across scene loads. The first instance survives loads and
 * plays music; any later copy destroys itself in Start.
 */
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class PersistentMusic : MonoBehaviour
{
    
    public AudioClip music;
    public static PersistentMusic instance;
    
    void Start()
    {
        if (instance != null) {
            Destroy(this.gameObject);
            return;
        }
        
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        //hack-y, but doesn't want to auto-stop
        audio.Stop();
        audio.loop = true;
        audio.clip = music;
        audio.Play();
    }
    
    void Update()
    {
    }
}
