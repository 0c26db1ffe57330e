/*
 * Each frame, sparks[i] is active exactly while the key named by keys[i] is held down.
 */
using UnityEngine;

public class ActivateOnTouch : MonoBehaviour
{
    public string[] keys;
    public GameObject[] sparks;
    void Start()
    {
    }
    
    void Update()
    {
        for (int i = 0; i != keys.Length; i++) {
            sparks[i].SetActive(Input.GetKey(keys[i]));
        }
    }
}
