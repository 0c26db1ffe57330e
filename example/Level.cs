/*
 * Builds the whole scene in code: Engine.Reset empties the scene, then the constructor makes the
 * effect prefabs, the two player cacti with their cameras and side flags, the trigger zones, four
 * bugs with differing behaviours, a spinning obstacle, and the title, key guide and music objects.
 * Make places a top-level object, Child nests one at a local offset, and Circle adds a circle
 * collider. Cactus, Bug, Sentry and Effect combine these helpers with components and set their
 * fields. Every field is set before the first Engine.Step, and that first step is when behaviours
 * get OnEnable.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The level, built in code as a scene would wire it: two cacti at the bottom of a course that runs
/// up the y axis to a finish line, with a pond, a checkpoint, bugs and a spinning obstacle on the
/// way. Art is blank: sprites and clips carry only a name (and a length).
/// </summary>
public class Level
{
    /// <summary>
    /// The finish line and the courseEnd marker both sit at this y, so each flag's full bar means
    /// reaching the finish.
    /// </summary>
    public const float courseEnd = 30;
    public DriveCactus[] cacti;
    public ProgressFlag[] flags;
    public Pond pond;
    public Checkpoint checkpoint;
    public FinishLine finish;
    public GameObject wanderBug, patrolBug, sentryBug, watchingBug, obstacle;
    public GameObject sparks, blood, bang, query, guts, cloudPuff;
    public CycleThroughText title;
    public ActivateOnTouch keyGuide;
    public PersistentMusic music;

    public Level()
    {
        // Must come first: Reset clears Engine.objects, so any object made before it would be
        // dropped. It also puts the engine into loading, which holds back OnEnable until every
        // field below is set.
        Engine.Reset();
        // Effects are made before any cactus or bug because Cactus and Bug copy sparks, blood and
        // guts into their fields, and made later those fields would be null.
        sparks = Effect("sparks", 0.3f);
        sparks.AddComponent<JitterRotation>();
        blood = Effect("blood", 0.5f);
        blood.AddComponent<Blink>();
        bang = Effect("bang", 0.8f);
        bang.AddComponent<Bang>();
        query = Effect("query", 1);
        query.AddComponent<Bang>();
        guts = Effect("guts", 1);
        // Unlike the Effect prefabs, this one gets no KillSelf, so its copies never remove
        // themselves by time.
        cloudPuff = Engine.Prefab("cloudPuff");
        cloudPuff.AddComponent<SpriteRenderer>();
        
        Transform start = Make("courseStart", 0, 0).transform, end = Make("courseEnd", 0, courseEnd).transform;
        // Player 1 starts at x -3 and player 2 at x 3. Flag puts player 1's bar at x -10 and any
        // other player's at x 10.
        cacti = new[] { Cactus(1, -3), Cactus(2, 3) };
        flags = cacti.Select(c => Flag(c, start, end)).ToArray();
        
        pond = Circle(Make("pond", -3, 6), 0.5f, true).AddComponent<Pond>();
        // The collider radius 0.5 is scaled by localScale.x, so the pond reaches 2.5 from (-3, 6).
        pond.transform.localScale = new Vector3(5, 5, 1);
        pond.cloudPuff = cloudPuff;
        checkpoint = Circle(Make("checkpoint", 0, 12), 4, true).AddComponent<Checkpoint>();
        finish = Circle(Make("finishLine", 0, courseEnd), 4, true).AddComponent<FinishLine>();
        
        patrolBug = Bug("patrolBug", -3, 9);
        BugFollowPoints patrol = patrolBug.AddComponent<BugFollowPoints>();
        // Three points around the bug's start at (-3, 9), which it moves between.
        patrol.pathPoints = new[] { Make("point0", -4, 9).transform, Make("point1", -2, 9).transform, Make("point2", -3, 10).transform };
        wanderBug = Bug("wanderBug", -3, 17);
        wanderBug.AddComponent<BugWander>().moveSpeed = 0.5f;
        sentryBug = Bug("sentryBug", 4, 16);
        Sentry(sentryBug);
        
        // Watches from its post while it turns through its headings.
        watchingBug = Bug("watchingBug", -5, 22);
        // Only watching starts enabled. The chase and the slurping start disabled, and the sentry
        // turning added through idleBehavior runs until watching hands over.
        watchingBug.AddComponent<bugWatchForPlayer>();
        BugFollowPlayer follow = watchingBug.AddComponent<BugFollowPlayer>();
        follow.enabled = false;
        follow.bang = bang;
        follow.query = query;
        follow.maxDist = 5;
        // Sentry returns its component, so the chase can hold it as the behaviour to return to.
        follow.idleBehavior = Sentry(watchingBug);
        watchingBug.AddComponent<bugSlurpJuice>().enabled = false;
        // The sight sits 1.5 ahead along the bug's local y and turns with the bug. With radius 2
        // it covers from 0.5 behind the bug to 3.5 ahead of it.
        GameObject sight = Child(watchingBug, "lineOfSight", 0, 1.5f).gameObject;
        sight.tag = "LineOfSight";
        sight.AddComponent<SpriteRenderer>();
        Circle(sight, 2, true);
        
        // Not a trigger, so touching a cactus gives collision messages, not trigger messages.
        obstacle = Circle(Make("obstacle", 3, 10), 1, false);
        Rigidbody2D spin = obstacle.AddComponent<Rigidbody2D>();
        spin.angularDrag = 0.5f;
        obstacle.AddComponent<ConstantRotate>().rotation = 1800;
        
        title = Make("title", 0, 35).AddComponent<CycleThroughText>();
        // The title and all three text items share one spot at y 35, beyond the finish at 30.
        title.textItems = new[] { Make("text0", 0, 35), Make("text1", 0, 35), Make("text2", 0, 35) };
        keyGuide = Make("keyGuide", 0, -5).AddComponent<ActivateOnTouch>();
        keyGuide.keys = new[] { "w", "a", "s", "d" };
        // One spark child per key, in the same order, so sparks[i] belongs to keys[i].
        keyGuide.sparks = keyGuide.keys.Select(k => Child(keyGuide.gameObject, "spark " + k, 0, 0).gameObject).ToArray();
        GameObject musicPlayer = Make("music", 0, 0);
        musicPlayer.AddComponent<AudioSource>();
        music = musicPlayer.AddComponent<PersistentMusic>();
        music.music = new AudioClip("music", 60);
    }
    
    DriveCactus Cactus(int player, float x)
    {
        // A solid collider of radius 1, tagged "Cactus", which is the tag bugWatchForPlayer checks
        // on the body of whatever enters its sight.
        GameObject go = Circle(Make("cactus" + player, x, 0), 1, false);
        go.tag = "Cactus";
        go.AddComponent<Rigidbody2D>().drag = 1;
        go.AddComponent<AudioSource>();
        DriveCactus d = go.AddComponent<DriveCactus>();
        d.player = player;
        // The four side points lie on the collider's edge, one unit from the centre.
        d.top = Child(go, "top", 0, 1);
        d.bottom = Child(go, "bottom", 0, -1);
        d.left = Child(go, "left", -1, 0);
        d.right = Child(go, "right", 1, 0);
        d.middle = Child(go, "middle", 0, 0);
        d.handTarget = Child(go, "handTarget", 1.5f, 0.5f);
        // The hand is a top-level object, not a child, placed at the handTarget's start position
        // (x + 1.5, 0.5) because the cactus starts at (x, 0).
        d.Hand = Make("hand" + player, x + 1.5f, 0.5f).transform;
        d.handMoveSpeed = 20;
        d.forceOnPush = 3;
        // The graphics are in the order up, down, left, right.
        d.cactusGraphics = new[] { "up", "down", "left", "right" }.Select(side => Child(go, "graphic " + side, 0, 0).gameObject).ToArray();
        foreach (GameObject g in d.cactusGraphics) { g.AddComponent<SpriteRenderer>(); }
        d.face = Child(go, "face", 0, 0).gameObject.AddComponent<SpriteRenderer>();
        // Sprites face0 to face4. Program prints the current face's index in this array.
        d.faceSequence = Enumerable.Range(0, 5).Select(i => new Sprite("face" + i)).ToArray();
        d.sparksPrefab = sparks;
        d.bloodPrefab = blood;
        d.wiltedColor = new Color(0.6f, 0.5f, 0.2f);
        d.zap = new AudioClip("zap", 0.2f);
        d.slurps = new[] { new AudioClip("slurp", 0.4f) };
        
        // The camera is its own object and follows the cactus by FollowTransform, so it is not
        // carried along as a child.
        GameObject cam = Make("camera" + player, x, 0);
        d.myCam = cam.AddComponent<Camera>();
        d.myCam.orthographicSize = 12;
        FollowTransform follow = cam.AddComponent<FollowTransform>();
        follow.transToFollow = go.transform;
        follow.lerpSpeed = 0.1f;
        return d;
    }
    
    // A flag on a GUI bar at the side of the cactus's half of the screen.
    ProgressFlag Flag(DriveCactus cactus, Transform start, Transform end)
    {
        float x = cactus.player == 1 ? -10 : 10;
        ProgressFlag flag = Make("flag" + cactus.player, x, 0).AddComponent<ProgressFlag>();
        flag.player = cactus.transform;
        flag.worldStart = start;
        flag.worldEnd = end;
        // The bar runs from y -4 to y 4 at the flag's x.
        flag.guiStart = Make("guiStart" + cactus.player, x, -4).transform;
        flag.guiEnd = Make("guiEnd" + cactus.player, x, 4).transform;
        return flag;
    }
    
    GameObject Bug(string name, float x, float y)
    {
        GameObject go = Circle(Make(name, x, y), 0.3f, false);
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.drag = 2;
        body.inertia = 0.005f;
        body.angularDrag = 3;
        go.AddComponent<AudioSource>();
        go.AddComponent<SpriteRenderer>();
        BugDie die = go.AddComponent<BugDie>();
        // Dying stays off from creation.
        die.enabled = false;
        die.inflate = new AudioClip("inflate", 0.5f);
        die.pop = new AudioClip("pop", 0.25f);
        die.gutsParticles = guts;
        return go;
    }
    
    BugSequenceSentry Sentry(GameObject bug)
    {
        BugSequenceSentry sentry = bug.AddComponent<BugSequenceSentry>();
        // Four headings 90 degrees apart, changed every 2 seconds.
        sentry.rotations = new float[] { 0, 90, 180, 270 };
        sentry.tBetweenSequenceChange = 2;
        return sentry;
    }
    
    // A blank effect that removes itself after its time.
    GameObject Effect(string name, float time)
    {
        GameObject go = Engine.Prefab(name);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<KillSelf>().t = time;
        return go;
    }
    
    /// <summary>
    /// Returns the same object so calls can be nested, as in Circle(Make(...)).
    /// </summary>
    static GameObject Circle(GameObject go, float radius, bool trigger)
    {
        CircleCollider2D c = go.AddComponent<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
        return go;
    }
    
    static GameObject Make(string name, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }
    
    static Transform Child(GameObject parent, string name, float x, float y)
    {
        Transform t = new GameObject(name).transform;
        // The parent is set before localPosition, so the offset is taken from the parent.
        t.parent = parent.transform;
        t.localPosition = new Vector3(x, y, 0);
        return t;
    }
}
