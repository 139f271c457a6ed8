using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the two wrestlers and starts their entrance.
/// </summary>
public class WrestlerManager : MonoBehaviour
{
    public List<Wrestler> wrestlerAIs;

    void Start()
    {
        WrestlerSpawn.instance.WrestlersHaveArrived(this);
    }
}
