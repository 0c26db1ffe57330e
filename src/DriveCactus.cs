/*
 * Drives a player's cactus with four water stores, one per side. A direction press spends 0.05 of
 * that side's water and sends Hand to that side; on arrival it spawns sparks and blood, plays zap
 * and launches the cactus away from the hand. Water sets each side's graphic size and tint, the
 * face sprite and the slurp sound. When the face reaches its last sprite, restart drops all
 * hinges, respawns at startPos and refills. Pond and BugDie feed water through addWater, whose
 * false result means all sides are full.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DriveCactus : MonoBehaviour
{
    
    public Transform top, bottom, left, right, middle;
    /// <summary>
    /// Levels run from 0 to 1 and are indexed top, bottom, left, right, matching the buttons and
    /// the first four cactusGraphics.
    /// </summary>
    public float[] water;
    
    public Transform Hand, handTarget;
    private Vector3 handTargetPosition;
    public float handMoveSpeed;
    
    public float forceOnPush;
    
    public GameObject sparksPrefab, bloodPrefab;
    
    public GameObject[] cactusGraphics;
    /// <summary>
    /// Vector3.zero marks the scale as not yet captured; the first controllable Update fills it.
    /// </summary>
    private Vector3 graphicStartScale;
    private bool poking;
    
    public Color wiltedColor;
    
    public SpriteRenderer face;
    public Sprite[] faceSequence;
    
    private Vector3 startPos;
    public Camera myCam;
    [HideInInspector]public bool dead;
    
    [HideInInspector]public bool _checkpoint;
    
    public AudioClip zap;
    public AudioClip[] slurps;
    
    public bool winner;
    
    void Start()
    {
        handTargetPosition = handTarget.position;
        water = new float[4];
        for (int i = 0; i != water.Length; i++)
        {
            water[i] =  1;   
        }
        graphicStartScale = Vector3.zero;
        
        startPos = transform.position;
        
    }

    public void setSpawnPosition(Vector3 newSpawnPosition, bool checkpoint = true) { 
        startPos = newSpawnPosition;
        if(checkpoint) { _checkpoint = true; }
    }
    
    /// <summary>
    /// Selects the input axes by name, e.g. player 2 reads "p2Up".
    /// </summary>
    public int player = 1;
    private bool controllable = true;
    void Update()
    {
        //optimally, orthosize is going to be derived from the speed
        float t_ortho = Mathf.Clamp(Mathf.Lerp(12, 19, rigidbody2D.velocity.magnitude/10), 12, 19);
        // Speed 5 gives a target of 15.5, and 10 or more gives 19; the camera eases 5% of the way
        // each frame.
        myCam.orthographicSize = Mathf.Lerp(myCam.orthographicSize, t_ortho, 0.05f);
        
        if (controllable) {
        
            if (graphicStartScale == Vector3.zero) {
               graphicStartScale = cactusGraphics[0].transform.localScale;
            }
            
            // Vector3.forward is the no-target marker set after a poke; while controllable, the
            // next frame sends the hand back to its rest point.
            if (handTargetPosition == Vector3.forward) { handTargetPosition = handTarget.position; }
            
            // An empty side cannot poke; MoveTowards lands exactly on 0, so a full side gives 20
            // pokes. If several buttons are pressed in one frame, the last one sets the target.
            if (Input.GetButtonDown("p" + player + "Up") && water[0] != 0) {
                water[0] = Mathf.MoveTowards(water[0], 0, 0.05f);
                handTargetPosition = top.position;
                poking = true;
            }
            
            if (Input.GetButtonDown("p" + player + "Down") && water[1] != 0) {
                water[1] = Mathf.MoveTowards(water[1], 0, 0.05f);
                handTargetPosition = bottom.position;
                poking = true;
            }
            
            if (Input.GetButtonDown("p" + player + "Left") && water[2] != 0) {
                water[2] = Mathf.MoveTowards(water[2], 0, 0.05f);
                handTargetPosition = left.position;
                poking = true;
            }
            
            if (Input.GetButtonDown("p" + player + "Right") && water[3] != 0) {
                water[3] = Mathf.MoveTowards(water[3], 0, 0.05f);
                handTargetPosition = right.position;
                poking = true;
            }
        }
        
        float w = 0;
        
        for (int i = 0; i != water.Length; i++) {
            // Water 0.5 gives half the start scale and a colour midway between wiltedColor and
            // white.
            cactusGraphics[i].transform.localScale = Vector3.Lerp(Vector3.zero, graphicStartScale, water[i]);
            
            SpriteRenderer[] srs = cactusGraphics[i].GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer r in srs) {
                r.color = Color.Lerp(wiltedColor, Color.white, water[i]);
            }
            w += water[i];
        }
        
        // Total water rising since the previous frame means refilling, so a random slurp plays
        // unless a sound is already playing.
        if (pTotalWater < w) {
            if (!audio.isPlaying) {
                audio.clip = slurps[UnityEngine.Random.Range(0, slurps.Length)];
                audio.Play();
            }
        }
        
        // With five face sprites, a full total of 4 gives index 0, a total of 2 gives index 2, and
        // about 0.5 or less gives index 4, the last one, which triggers restart; restart clears
        // controllable at once, so it starts only once.
        int index = Mathf.RoundToInt((1 - (w/4)) * (faceSequence.Length - 1));
        face.sprite = faceSequence[index];
        if (index == faceSequence.Length - 1 && controllable) {
            StartCoroutine(restart());
        }
        
        
        //physics
        Hand.position = Vector3.MoveTowards(Hand.position, handTargetPosition, handMoveSpeed * Time.deltaTime);
        // MoveTowards returns the target exactly on arrival, so the equality test is reliable.
        if (Hand.position == handTargetPosition && poking) {
            GameObject bang = Instantiate(sparksPrefab) as GameObject;
            bang.transform.position = handTargetPosition;
            GameObject blood = Instantiate(bloodPrefab) as GameObject;
            blood.transform.position = handTargetPosition;
            audio.PlayOneShot(zap);
            
            poking = false;
            handTargetPosition = Vector3.forward;

            Vector2 source = new Vector2(middle.transform.position.x, middle.transform.position.y);
            Vector2 hand = new Vector2(Hand.position.x, Hand.position.y);
            
            // Velocity is replaced, not added, and points from the hand toward middle, so poking
            // the top throws the cactus downward; a farther hand gives a stronger throw.
            rigidbody2D.velocity = (source - hand) * forceOnPush;
        }
        
        // Stored for the next frame's slurp comparison.
        pTotalWater = w;
    }
    
    IEnumerator restart() {
        HingeJoint2D j = gameObject.GetComponent<HingeJoint2D>();
        while (j != null) {
            // DestroyImmediate is needed because a plain Destroy leaves the joint until the frame
            // ends, and GetComponent would keep returning it forever.
            DestroyImmediate(j);
            j = gameObject.GetComponent<HingeJoint2D>();
        }
        
        dead = true;
        controllable = false;
        
        yield return new WaitForSeconds(2);
        
        dead = false;
        
        
        transform.position = startPos;
        // Refills by frame time each physics step until addWater reports all sides full.
        while (addWater(Time.deltaTime)) {
            yield return new WaitForFixedUpdate();
        }
        
        yield return new WaitForSeconds(1);
        controllable = true;
    }
    
    private float pTotalWater = 4;
    
    /// <summary>
    /// Only sides below 1 count toward avail, and each one gets amt/avail, capped at 1; amt 0.1
    /// with two sides low gives each 0.05. Returns false without change when all four are exactly
    /// full.
    /// </summary>
    public bool addWater(float amt) {
        
        bool floodCondition = true;
        float avail = 0;
        foreach (float w in water) {
            if (w != 1) {
                floodCondition = false;
                avail ++;
            }
        }
            
        if (floodCondition) { return false; }
        
        for (int i = 0; i != water.Length; i++) {
            water[i] = Mathf.MoveTowards(water[i], 1, amt/avail);
        }
        
        return true;
    }
}
