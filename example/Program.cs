// Does Unity's part for one scene and no more: creates the scene's objects from the project's own
// classes, fills their fields as the scene would, and runs the stand-in's frames.
using System;
using System.Collections.Generic;
using MiviRix;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Parents the new object before adding T, so AddComponent sends T's Awake and OnEnable with
    /// the object already in its place; a null parent leaves it at the root.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Prefixes the game time rounded to two decimals; after 20 frames of 0.02 s this prints "0.40
    /// s: " and the text.
    /// </summary>
    static void Say(string what)
    {
        Console.WriteLine(Time.time.ToString("0.00") + " s: " + what);
    }

    public static int Main()
    {
        // These fields are set after AddComponent has already sent Awake, but before the first
        // Host.Step sends Start.
        WrestlerSpawn spawn = Make<WrestlerSpawn>("spawn");
        spawn.entryCamera = Make<Camera>("entry camera");
        spawn.pathToTheRing = new List<Transform>();
        foreach (Vector3 position in new[] { new Vector3(0, 0, 10), new Vector3(6, 0, 18), new Vector3(6, 1, 22) })
        {
            // The points have no parent, so each position is also its local position.
            Transform point = new GameObject("path point").transform;
            point.position = position;
            spawn.pathToTheRing.Add(point);
        }
        WrestlerManager manager = Make<WrestlerManager>("wrestlers");
        manager.wrestlerAIs = new List<Wrestler> { Make<Wrestler>("first wrestler", manager.transform), Make<Wrestler>("second wrestler", manager.transform) };
        bool matchOn = false;
        spawn.onCenaSpawn.AddListener(() => Say("the first wrestler comes out"));
        spawn.onLeBuffSpawn.AddListener(() => Say("the second wrestler comes out"));
        // This listener is what ends the frame loop below; without it the loop stops only at its
        // cap.
        spawn.onMatchStart.AddListener(() => matchOn = true);

        CustomDebugLog log = Make<CustomDebugLog>("log panel");
        log.logText = Make<Text>("log", log.transform);
        log.dynamic = Make<Text>("dynamic", log.transform);
        CheatInput cheats = Make<CheatInput>("cheat console");
        cheats.input = Make<InputField>("input", cheats.transform);
        cheats.result = Make<Text>("result", cheats.transform);

        bool cameraOn = false;
        for (int frame = 0; !matchOn; frame++)
        {
            // 10000 frames of 0.02 s is 200 s of game time at time scale 1; reaching it exits with
            // code 1.
            if (frame == 10000)
            {
                Say("the match never started");
                return 1;
            }
            Host.Step();
            // The check runs once per frame, so a camera switched on and back off within one frame
            // goes unreported.
            if (cameraOn != spawn.entryCamera.gameObject.activeSelf)
            {
                cameraOn = !cameraOn;
                Say("entry camera " + (cameraOn ? "on" : "off"));
            }
        }

        // Each line typed into the cheat console and run, as its button would.
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            cheats.input.text = line;
            cheats.Run();
            // One frame after each command lets Update and any due coroutines act before the state
            // is printed.
            Host.Step();
            Console.WriteLine("> " + line + " | result: " + cheats.result.text + " | input: " + cheats.input.text
                + " | cheat console active: " + cheats.gameObject.activeSelf + " | log panel active: " + log.gameObject.activeSelf);
        }
        Console.WriteLine("log panel:" + log.logText.text);
        return 0;
    }
}
