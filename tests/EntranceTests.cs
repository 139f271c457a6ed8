/*
 * Drives the entrance sequence and the template-cloning helper. The first test wires a spawner, an
 * entry camera, a two-point path and a manager with two wrestlers, then steps frames until each
 * spawn event, camera change and arrival happens, checking the order and timing. The second test
 * clones a button template and checks that the clone is a separate object with its own text.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VelriTo;
using Xunit;

public class EntranceTests : SceneTest
{
    [Fact]
    public void TheWrestlersWalkInOneAfterTheOtherAndTheMatchStarts()
    {
        WrestlerSpawn spawn = Make<WrestlerSpawn>();
        spawn.entryCamera = Make<Camera>();
        GameObject camera = spawn.entryCamera.gameObject;
        spawn.pathToTheRing = new List<Transform> { Point(0, 0, 12), Point(0, 0, 24) };
        WrestlerManager manager = Make<WrestlerManager>();
        manager.wrestlerAIs = new List<Wrestler> { Make<Wrestler>(), Make<Wrestler>() };
        Wrestler first = manager.wrestlerAIs[0], second = manager.wrestlerAIs[1];
        List<string> events = new List<string>();
        spawn.onCenaSpawn.AddListener(() => events.Add("cena"));
        spawn.onLeBuffSpawn.AddListener(() => events.Add("lebuff"));
        spawn.onMatchStart.AddListener(() => events.Add("match"));

        // The first frame fires only the first spawn event, and the second wrestler stays hidden.
        Host.Step();
        Assert.Equal(new[] { "cena" }, events);
        Assert.False(second.gameObject.activeSelf);
        float begun = Time.time;
        // The entry camera stays on for about ten seconds per entrance, measured from the frame
        // its spawn event fired.
        Assert.InRange(StepUntil(() => !camera.activeSelf) - begun, 9.9f, 10.1f);
        Assert.Single(events);

        // By the time the second spawn fires, the first wrestler has emptied its path queue and
        // stands on the last point. It is also disabled while the second wrestler walks in.
        begun = StepUntil(() => events.Count == 2);
        Assert.Empty(first.pathQueue);
        Assert.Equal(new Vector3(0, 0, 24), first.transform.position);
        Assert.True(camera.activeSelf && second.gameObject.activeSelf);
        Assert.False(first.enabled);
        Assert.InRange(StepUntil(() => !camera.activeSelf) - begun, 9.9f, 10.1f);

        // The match starts only after the second wrestler reaches the last point, and then the
        // first wrestler is enabled again. The spawner's own list still holds both points, so the
        // walks did not consume it.
        StepUntil(() => events.Count == 3);
        Assert.Equal(new[] { "cena", "lebuff", "match" }, events);
        Assert.Equal(new Vector3(0, 0, 24), second.transform.position);
        Assert.True(first.enabled);
        Assert.Equal(2, spawn.pathToTheRing.Count);
    }

    [Fact]
    public void ACloneWritesIntoItsOwnText()
    {
        Transform holder = new GameObject("holder").transform;
        ButtonAndText template = Make<ButtonAndText>(holder);
        Make<Text>(template.transform);
        template.GetButtonAndText();
        List<ButtonAndText> clones = new List<ButtonAndText>();

        // The clone is added to the list and placed under the template's parent, with its own Text
        // child. Writing to the clone's text leaves the template's text empty.
        ButtonAndText clone = RandomUtils.DoTheStandardCloningThing(template, clones);
        clone.text.text = "row";

        Assert.Same(clone, clones.Single());
        Assert.Same(holder, clone.transform.parent);
        Assert.Same(clone.transform, clone.text.transform.parent);
        Assert.Equal("", template.text.text);
    }
}
