/*
 * Checks the branches and the cases that must not happen behind the behaviours the job tests
 * cover: pokes, the pond, the sharing of added water, bug collisions, the watcher and a chaser
 * giving up. Each test starts from Fresh and drives frames through Play's helpers.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The rules the jobs rest on: their branches and the cases that must not happen.
/// </summary>
public class RuleTests
{
    [Fact]
    public void ASideWithNoWaterCannotPoke()
    {
        DriveCactus cactus = Fresh().cacti[0];
        cactus.water[1] = 0;
        // Pressing s with side 1 empty, then 30 more frames, leaves water at 0, no motion and no
        // sparks.
        Engine.Step("s");
        Run(30);
        Assert.Equal(0, cactus.water[1]);
        Assert.Equal(Vector2.zero, cactus.rigidbody2D.velocity);
        Assert.Null(Clone("sparks"));
    }

    [Fact]
    public void ThePondGivesOnlyToCactiThatNeedWater()
    {
        Level level = Fresh();
        Place(level.cacti[0], -3, 6);
        Place(level.wanderBug.transform, -3, 5);
        Run(30);
        // A full cactus and a bug at the pond spot both leave the pond at full size.
        Assert.Equal(new Vector3(5, 5, 1), level.pond.transform.localScale);
    }

    [Fact]
    public void AddWaterSplitsAmongTheSidesNotFull()
    {
        DriveCactus cactus = Fresh().cacti[0];
        cactus.water[1] = 0.5f;
        cactus.water[2] = 0.95f;
        // 0.3 goes to the two sides not full at 0.15 each, so side 1 moves from 0.5 to 0.65 and
        // side 2 clamps at 1; the extra 0.1 is not passed on to side 1.
        Assert.True(cactus.addWater(0.3f));
        Assert.Equal(new[] { 1, 0.65f, 1, 1 }, cactus.water.Select(w => (float)System.Math.Round(w, 4)));
        Assert.True(cactus.addWater(1));
        // Once every side is full, addWater returns false.
        Assert.False(cactus.addWater(0.3f));
    }

    [Fact]
    public void AWanderingBugBouncesOffWhatIsNotACactus()
    {
        Level level = Fresh();
        GameObject bug = level.wanderBug;
        bug.transform.eulerAngles = Vector3.zero;
        Place(bug.transform, 3, 8.75f);
        Run(2);
        // Heading 0 from (3, 8.75), the bug is moving down faster than 0.2 within two frames and
        // is still wandering.
        Assert.True(bug.GetComponent<Rigidbody2D>().velocity.y < -0.2f);
        Assert.True(bug.GetComponent<BugWander>().enabled);
    }

    [Fact]
    public void TheWatcherIgnoresAllButCactiAndADisabledChaserHoldsNothing()
    {
        Level level = Fresh();
        GameObject bug = level.watchingBug;
        // A wandering bug in the watcher's sight does not start a chase.
        Place(level.wanderBug.transform, -5, 23.5f);
        Engine.Step();
        Assert.True(bug.GetComponent<bugWatchForPlayer>().enabled);
        Assert.False(bug.GetComponent<BugFollowPlayer>().enabled);

        bug.GetComponent<bugWatchForPlayer>().enabled = false;
        bug.GetComponent<BugSequenceSentry>().enabled = false;
        // With watching and sentry duty off, a cactus touching the watcher gets no hinge and no
        // slurping.
        Place(level.cacti[0], -5, 20.8f);
        Run(10);
        Assert.Null(bug.GetComponent<HingeJoint2D>());
        Assert.False(bug.GetComponent<bugSlurpJuice>().enabled);
    }

    [Fact]
    public void AChaserGivesUpBeyondMaxDistAndWatchesAgain()
    {
        Level level = Fresh();
        GameObject bug = level.watchingBug;
        Place(level.cacti[0], -5, 23.5f);
        Engine.Step();
        // Moving the cactus to y 40 ends the chase: a query shows, and a second later watching and
        // sentry duty are back.
        Place(level.cacti[0], -5, 40);
        Until(() => Clone("query") != null);
        Assert.False(bug.GetComponent<bugWatchForPlayer>().enabled);
        Run(60);
        Assert.False(bug.GetComponent<BugFollowPlayer>().enabled);
        Assert.True(bug.GetComponent<bugWatchForPlayer>().enabled);
        Assert.True(bug.GetComponent<BugSequenceSentry>().enabled);
    }
}
