/*
 * Stages the two wrestlers' entrances one after another. The first is placed at this object's
 * position, given its own copy of the ring path and shown through the entry camera while the
 * second stays hidden. A callback tied to its path queue being empty then brings in the second the
 * same way. The next such callback re-enables the first wrestler's AI and fires the match-start
 * event.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class WrestlerSpawn : MonoBehaviour
{
    public UnityEvent onCenaSpawn;
    public UnityEvent onLeBuffSpawn;
    public UnityEvent onMatchStart;
    static public WrestlerSpawn instance;
    public List<Transform> pathToTheRing;
    public Camera entryCamera;
    WrestlerManager manager;
    /// <summary>
    /// Counts WrestlerInRing calls: 0 means the first wrestler has just arrived, anything higher
    /// means the second has.
    /// </summary>
    int inRing;
    void Awake()
    {
        instance = this;
    }
    public void WrestlersHaveArrived(WrestlerManager manager)
    {
        this.manager = manager;
        manager.wrestlerAIs[1].gameObject.SetActive(false);
        onCenaSpawn.Invoke();
        WrestlerArrived(manager.wrestlerAIs[0]);
        VelriTo.InvokeAction.Invoke(() => { return manager.wrestlerAIs[0].pathQueue.Count == 0; }, WrestlerInRing, unscaledTime: false);

    }
    void WrestlerInRing()
    {
        if(inRing == 0)
        {
            onLeBuffSpawn.Invoke();
            manager.wrestlerAIs[0].enabled = false;
            manager.wrestlerAIs[1].gameObject.SetActive(true);
            WrestlerArrived(manager.wrestlerAIs[1]);
            VelriTo.InvokeAction.Invoke(() => { return manager.wrestlerAIs[1].pathQueue.Count == 0; }, WrestlerInRing, unscaledTime: false);
        }
        else
        {
            Debug.Log("the match is on");
            manager.wrestlerAIs[0].enabled = true;
            onMatchStart.Invoke();
        }
        inRing++;
    }
    void WrestlerArrived(Wrestler w)
    {
        entryCamera.gameObject.SetActive(true);
        VelriTo.InvokeAction.Invoke(() => { entryCamera.gameObject.SetActive(false) ; }, 10f, unscaledTime: false);
        w.transform.position = transform.position;
        // ToList makes a new list, so changes to pathQueue leave pathToTheRing intact for the
        // second entrance.
        w.pathQueue = pathToTheRing.ToList();
    }
}
