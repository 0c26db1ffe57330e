/*
 * Builds a fresh level through Play's helpers and checks one game behaviour per test by stepping
 * frames and reading back positions, scales, water values, enabled flags, spawned clones and heard
 * clips. Fresh clears the static finish and music state first, which is why the tests must run one
 * at a time. Frame counts are read against the fixed 1/60 second step, so 60 frames make one
 * second of game time. AssertSticks holds the check that every bug test ends with: a bug touching
 * a cactus hinges to it and starts dying.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// One test for each job of the game, through the level the program builds.
/// </summary>
public class JobTests
{
    [Fact]
    public void PokeCostsWaterAndPushesAwayFromTheHand()
    {
        DriveCactus cactus = Fresh().cacti[0];
        // The key s is what the input settings give p1Down, and one frame of it spends 0.05 from
        // side 1, taking it from full at 1 down to 0.95.
        Engine.Step("s");
        Assert.Equal(0.95f, cactus.water[1], 4);
        // Until steps frames, up to 1200, until the cactus's zap clip is among the heard clips.
        Until(() => Engine.heard.Contains(cactus.zap));
        // The first cactus spawns at (-3, 0), as the restart test checks, so a y of -1 puts the
        // sparks and blood one unit below its middle.
        Assert.Equal(-1, Clone("sparks").transform.position.y, 4);
        Assert.Equal(-1, Clone("blood").transform.position.y, 4);
        // The hand reached the bottom point, one below the middle.
        Assert.Equal(0, cactus.rigidbody2D.velocity.x, 4);
        // Pushed from its bottom point, the cactus moves straight up, with a y velocity equal to
        // forceOnPush to four places.
        Assert.Equal(cactus.forceOnPush, cactus.rigidbody2D.velocity.y, 4);
    }

    [Fact]
    public void WaterWiltsTheSidesAndSetsTheFace()
    {
        DriveCactus cactus = Fresh().cacti[0];
        // With side 0 empty, side 1 half full and sides 2 and 3 still at 1, the total water is
        // 2.5.
        cactus.water[0] = 0;
        cactus.water[1] = 0.5f;
        Engine.Step();
        // An empty side's graphic shrinks to nothing, while a half-full one scales to 0.5 and its
        // red falls to 0.8.
        Assert.Equal(Vector3.zero, cactus.cactusGraphics[0].transform.localScale);
        Assert.Equal(0.5f, cactus.cactusGraphics[1].transform.localScale.x, 4);
        Assert.Equal(0.8f, cactus.cactusGraphics[1].GetComponent<SpriteRenderer>().color.r, 4);
        // Total water 2.5 of 4 gives frame 1.5 of 4, which rounds to even.
        Assert.Equal(cactus.faceSequence[2], cactus.face.sprite);
        // Single requires that the step after addWater leaves exactly one heard clip, and that it
        // is named slurp.
        cactus.addWater(0.5f);
        Engine.Step();
        Assert.Equal("slurp", Engine.heard.Single().name);
    }

    [Fact]
    public void DryCactusDiesAndRestartsAtItsSpawn()
    {
        DriveCactus cactus = Fresh().cacti[0];
        Dry(cactus);
        // A hinge on the cactus itself comes off at restart, and restart goes on.
        cactus.gameObject.AddComponent<HingeJoint2D>();
        // The step runs on a task with a 5000 ms wait, so a restart that never finishes fails the
        // test instead of hanging it.
        Assert.True(Task.Run(() => Engine.Step()).Wait(5000), "restart never ended");
        Assert.Null(cactus.GetComponent<HingeJoint2D>());
        Assert.True(cactus.dead);
        // The dead cactus is moved off its spawn, so the position check after 120 frames shows
        // that the restart moved it back.
        Place(cactus, 0, 5);
        Run(120);
        Assert.False(cactus.dead);
        Assert.Equal(new Vector3(-3, 0, 0), cactus.transform.position);
        Until(() => cactus.water.All(w => w == 1));
        Engine.Step("s");
        // The first poke after the refill leaves side 1 full, while the same poke 60 frames later
        // costs 0.05 again.
        Assert.Equal(1, cactus.water[1]);
        Run(60);
        Engine.Step("s");
        Assert.Equal(0.95f, cactus.water[1], 4);
    }

    [Fact]
    public void LeavingACheckpointSetsTheSpawnOncePerCactus()
    {
        Level level = Fresh();
        // Cactus 0 crosses at x 0 and then at x 2, each time stepping once at y 12 and once at y
        // 20.
        foreach (float x in new float[] { 0, 2 }) {
            Place(level.cacti[0], x, 12);
            Engine.Step();
            Place(level.cacti[0], x, 20);
            Engine.Step();
        }
        Place(level.cacti[1], 2, 12);
        Engine.Step();
        Place(level.cacti[1], 2, 20);
        Engine.Step();
        Dry(level.cacti[0]);
        Dry(level.cacti[1]);
        Run(130);
        // Cactus 0 restarts at its first crossing, x 0, and not at the later one at x 2, while
        // cactus 1 keeps its own crossing at x 2.
        Assert.Equal(new Vector3(0, 20, 0), level.cacti[0].transform.position);
        Assert.Equal(new Vector3(2, 20, 0), level.cacti[1].transform.position);
    }

    [Fact]
    public void OnlyTheFirstCactusOverTheFinishWins()
    {
        Level level = Fresh();
        // Reverse sends cactus 1 over first, from courseEnd to courseEnd + 10 across two steps,
        // and cactus 0 after it.
        foreach (DriveCactus cactus in level.cacti.Reverse()) {
            Place(cactus, 0, Level.courseEnd);
            Engine.Step();
            Place(cactus, 0, Level.courseEnd + 10);
            Engine.Step();
        }
        Assert.True(level.cacti[1].winner);
        Assert.False(level.cacti[0].winner);
    }

    [Fact]
    public void PondWatersThenDrainsAndRefillsUnderACloud()
    {
        Level level = Fresh();
        DriveCactus cactus = level.cacti[0];
        // Side 1 is left half full so this cactus needs water at the pond spot, the same (-3, 6)
        // the pond rule test uses.
        Place(cactus, -3, 6);
        cactus.water[1] = 0.5f;
        Run(3);
        Assert.True(cactus.water[1] > 0.5f);
        // The pond starts at x scale 5 and shrinks as it gives water.
        Assert.True(level.pond.transform.localScale.x < 5);
        Until(() => level.pond.transform.localScale == Vector3.zero);
        // Until stops on the frame the pond empties, so 179 more frames show no puff and the
        // 180th, three seconds on, brings one.
        Run(179);
        Assert.Null(Clone("cloudPuff"));
        Engine.Step();
        Assert.NotNull(Clone("cloudPuff"));
        // The pond refills to its full (5, 5, 1) and then the puff removes itself.
        Until(() => level.pond.transform.localScale == new Vector3(5, 5, 1));
        Until(() => Clone("cloudPuff") == null);
    }

    [Fact]
    public void CameraFollowsAndZoomsOutWithSpeed()
    {
        DriveCactus cactus = Fresh().cacti[0];
        Place(cactus, 0, 10);
        Run(60);
        Assert.True(Vector3.Distance(cactus.myCam.transform.position, cactus.transform.position) < 0.1f);
        // After one still second the camera sits within 0.1 of the cactus at size 12, not the
        // default 5.
        Assert.Equal(12, cactus.myCam.orthographicSize, 4);
        // Ten frames of upward speed 10 grow the camera size past 14.
        cactus.rigidbody2D.velocity = new Vector2(0, 10);
        Run(10);
        Assert.True(cactus.myCam.orthographicSize > 14);
    }

    [Fact]
    public void FlagStandsAsFarUpItsBarAsTheCactusUpTheCourse()
    {
        Level level = Fresh();
        Place(level.cacti[1], 3, Level.courseEnd * 0.75f);
        Engine.Step();
        // Three quarters of courseEnd puts flag 1 at y 2.
        Assert.Equal(2, level.flags[1].transform.position.y, 4);
    }

    // A cactus touching the bug: the bug sticks to it and starts dying, with its own BugDie.
    static void AssertSticks(GameObject bug, DriveCactus cactus)
    {
        // 1.2 above the bug is close enough for the two to touch within one step.
        Place(cactus, bug.transform.position.x, bug.transform.position.y + 1.2f);
        Engine.Step();
        Assert.Equal(cactus.rigidbody2D, bug.GetComponent<HingeJoint2D>().connectedBody);
        Assert.True(bug.GetComponent<BugDie>().enabled);
        // Only one BugDie may exist anywhere under the bug, so sticking must not add another.
        Assert.Single(bug.GetComponentsInChildren<BugDie>());
    }

    [Fact]
    public void WanderingBugDriftsThenSticksToACactus()
    {
        Level level = Fresh();
        GameObject bug = level.wanderBug;
        // Two seconds of wandering must both turn the bug and move it off its start at (-3, 17).
        Run(120);
        Assert.NotEqual(0, bug.transform.eulerAngles.z);
        Assert.NotEqual(new Vector3(-3, 17, 0), bug.transform.position);
        AssertSticks(bug, level.cacti[0]);
        Assert.False(bug.GetComponent<BugWander>().enabled);
    }

    [Fact]
    public void PatrolBugVisitsItsPointsInOrderAndWraps()
    {
        Level level = Fresh();
        GameObject bug = level.patrolBug;
        Transform[] points = bug.GetComponent<BugFollowPoints>().pathPoints;
        // Starting at point 0, the bug must reach each later point in turn and then point 0 again,
        // each within 0.2 on both axes.
        foreach (Transform point in points.Skip(1).Append(points[0])) {
            Until(() => Mathf.Abs(point.position.x - bug.transform.position.x) <= 0.2f && Mathf.Abs(point.position.y - bug.transform.position.y) <= 0.2f);
        }
        AssertSticks(bug, level.cacti[0]);
    }

    [Fact]
    public void SentryTurnsThroughItsHeadingsAndSteersHome()
    {
        Level level = Fresh();
        GameObject bug = level.sentryBug;
        Run(110);
        // After 110 frames the heading is near 90 degrees, and 170 frames later it is near 180.
        Assert.InRange(bug.transform.eulerAngles.z, 80, 100);
        Run(170);
        Assert.InRange(bug.transform.eulerAngles.z, 170, 190);
        // Moved off to (7, 16), the sentry must come back within 2 of (4, 16) in four seconds.
        Place(bug.transform, 7, 16);
        Run(240);
        Assert.True(Vector3.Distance(bug.transform.position, new Vector3(4, 16, 0)) < 2);
        AssertSticks(bug, level.cacti[1]);
    }

    [Fact]
    public void WatchingBugChasesHoldsOnDrinksAndLetsGoWhenTheCactusDies()
    {
        Level level = Fresh();
        GameObject bug = level.watchingBug;
        DriveCactus cactus = level.cacti[0];
        // The cactus is put where the watcher sees it, and the next step swaps watching and sentry
        // duty for chasing and shows a bang.
        Place(cactus, -5, 23.5f);
        Engine.Step();
        Assert.True(bug.GetComponent<BugFollowPlayer>().enabled);
        Assert.False(bug.GetComponent<bugWatchForPlayer>().enabled);
        Assert.False(bug.GetComponent<BugSequenceSentry>().enabled);
        Assert.NotNull(Clone("bang"));
        Until(() => bug.GetComponent<bugSlurpJuice>().enabled);
        Assert.Equal(cactus.rigidbody2D, bug.GetComponent<HingeJoint2D>().connectedBody);
        Run(60);
        // One second of slurping drains every side below 0.9.
        Assert.True(cactus.water.All(w => w < 0.9f));
        Until(() => cactus.dead);
        // One step after the cactus dies, the hinge is gone and watching, sentry duty and slurping
        // are back as they were before the chase.
        Engine.Step();
        Assert.Null(bug.GetComponent<HingeJoint2D>());
        Assert.True(bug.GetComponent<bugWatchForPlayer>().enabled);
        Assert.True(bug.GetComponent<BugSequenceSentry>().enabled);
        Assert.False(bug.GetComponent<bugSlurpJuice>().enabled);
    }

    [Fact]
    public void StuckBugInflatesPopsGivesWaterAndGoes()
    {
        Level level = Fresh();
        GameObject bug = level.watchingBug;
        DriveCactus cactus = level.cacti[0];
        // With watching off the bug cannot chase, so the cactus placed beside it is only touched.
        bug.GetComponent<bugWatchForPlayer>().enabled = false;
        cactus.water[1] = 0.5f;
        Place(cactus, -5, 20.8f);
        List<string> heard = new List<string>();
        // Heard clips are collected every frame until the guts clone appears, so their order
        // across frames can be checked.
        Until(() => { heard.AddRange(Engine.heard.Select(c => c.name)); return Clone("guts") != null; });
        // Inflate must come once and before pop.
        Assert.Equal(new[] { "inflate", "pop" }, heard.Where(n => n == "inflate" || n == "pop"));
        Assert.True(bug.transform.localScale.x > 1.1f);
        // Once popped, the bug hides every sprite and turns off its one child, and it is removed
        // later.
        Assert.All(bug.GetComponentsInChildren<SpriteRenderer>(), r => Assert.False(r.enabled));
        Assert.False(bug.transform.Cast<Transform>().Single().gameObject.activeSelf);
        Until(() => !Engine.objects.Contains(bug));
        Assert.True(cactus.water[1] > 0.6f);
    }

    [Fact]
    public void MusicLoopsAndASecondCopyGoes()
    {
        Level level = Fresh();
        // The original music plays its own clip on a loop.
        Assert.True(level.music.audio.isPlaying && level.music.audio.loop);
        Assert.Equal(level.music.music, level.music.audio.clip);
        GameObject copy = (GameObject)Object.Instantiate(level.music.gameObject);
        Engine.Step();
        // A copy is gone after one step, and the static instance still names the original.
        Assert.DoesNotContain(copy, Engine.objects);
        Assert.Same(level.music, PersistentMusic.instance);
    }

    [Fact]
    public void TitleShowsOneTextAtATimeInTurn()
    {
        Level level = Fresh();
        // Each of the three texts shows alone for 180 frames, in order, and then the first comes
        // back.
        foreach (int shown in new[] { 0, 1, 2, 0 }) {
            Assert.Equal(new[] { shown }, Enumerable.Range(0, 3).Where(i => level.title.textItems[i].activeSelf));
            Run(180);
        }
    }

    [Fact]
    public void KeyGuideLightsTheHeldKeys()
    {
        Level level = Fresh();
        Engine.Step("w", "d");
        // Holding w and d lights sparks 0 and 3 and leaves the other two dark.
        Assert.Equal(new[] { true, false, false, true }, level.keyGuide.sparks.Select(s => s.activeSelf));
    }

    [Fact]
    public void EffectsMoveAndRemoveThemselves()
    {
        Level level = Fresh();
        GameObject bang = (GameObject)Object.Instantiate(level.bang);
        GameObject blood = (GameObject)Object.Instantiate(level.blood);
        GameObject sparks = (GameObject)Object.Instantiate(level.sparks);
        // After 8 frames the blood is hidden and the sparks and the obstacle have turned.
        Run(8);
        Assert.False(blood.GetComponent<SpriteRenderer>().enabled);
        Assert.NotEqual(0, sparks.transform.eulerAngles.z);
        Assert.NotEqual(0, level.obstacle.transform.eulerAngles.z);
        Run(18);
        // By frame 26 the bang has risen above 0.5 and grown past 1.2 and the sparks are gone, and
        // by frame 36 the blood is gone too.
        Assert.True(bang.transform.position.y > 0.5f && bang.transform.localScale.x > 1.2f);
        Assert.DoesNotContain(sparks, Engine.objects);
        Run(10);
        Assert.DoesNotContain(blood, Engine.objects);
    }
}
