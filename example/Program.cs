/*
 * Builds the level, then reads standard input to its end, one frame per line. After each frame it
 * prints each cactus's state, the pond scale, every bug still in the scene with its enabled
 * behaviours, the objects added and removed since the previous frame, and the sounds started.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the level, then runs one frame for each line of standard input, holding the
/// keys named on that line, and prints what a player would see after each frame.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Level level = new Level();
        // The snapshot is taken before the first step, so objects made during frame 1 are printed
        // with "+".
        HashSet<GameObject> seen = new HashSet<GameObject>(Engine.objects);
        int frame = 0;
        string line;
        while ((line = Console.ReadLine()) != null) {
            Console.WriteLine("frame " + ++frame + " keys " + line);
            // Empty entries are dropped, so a blank line runs a frame with no keys, and double
            // spaces never give an empty key name.
            Engine.Step(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            for (int i = 0; i != level.cacti.Length; i++) {
                DriveCactus c = level.cacti[i];
                Console.WriteLine(c.gameObject.name + " at " + At(c.transform) + " water " + string.Join(" ", c.water.Select(F))
                    + " face " + Array.IndexOf(c.faceSequence, c.face.sprite) + " dead " + c.dead + " winner " + c.winner
                    + " camera " + F(c.myCam.orthographicSize) + " flag " + F(level.flags[i].transform.position.y));
            }
            Console.WriteLine("pond scale " + F(level.pond.transform.localScale.x));
            foreach (GameObject bug in new[] { level.wanderBug, level.patrolBug, level.sentryBug, level.watchingBug }) {
                // A bug destroyed in an earlier frame has left Engine.objects and is skipped.
                if (!Engine.objects.Contains(bug)) { continue; }
                Console.WriteLine(bug.name + " at " + At(bug.transform) + " heading " + F(bug.transform.eulerAngles.z) + " "
                    + string.Join(" ", bug.GetComponentsInChildren<MonoBehaviour>().Where(m => m.enabled && m.gameObject == bug).Select(m => m.GetType().Name)));
            }
            foreach (GameObject go in Engine.objects.Except(seen)) { Console.WriteLine("+ " + go.name); }
            foreach (GameObject go in seen.Except(Engine.objects)) { Console.WriteLine("- " + go.name); }
            foreach (AudioClip clip in Engine.heard) { Console.WriteLine("sound " + clip.name); }
            seen = new HashSet<GameObject>(Engine.objects);
        }
    }
    
    static string At(Transform t)
    {
        return "(" + F(t.position.x) + ", " + F(t.position.y) + ")";
    }
    
    static string F(float f)
    {
        // The invariant culture always prints a dot, so 12 prints as "12.00" under any locale.
        return f.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
