/*
 * Shows one of textItems at a time, advancing every 3 seconds and wrapping to the first. Each
 * enable starts a fresh loop from index 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CycleThroughText : MonoBehaviour
{
    public GameObject[] textItems;
    void OnEnable()
    {
        StartCoroutine(cycle());
    }
    
    void Update()
    {
    }
    
    IEnumerator cycle() {
        int currentIndex = 0;
        while(true) {
            // Deactivates every other item, so exactly one shows whatever state they started in.
            for(int i = 0; i != textItems.Length; i++) {
                if (i == currentIndex) {
                    textItems[i].SetActive(true);
                } else {
                    textItems[i].SetActive(false);
                }
            }
            
            currentIndex++;
            if (currentIndex >= textItems.Length) {
                currentIndex = 0;
            }
            
            yield return new WaitForSeconds(3);
        }
    }
}
