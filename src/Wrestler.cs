using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The AI of one wrestler: walks its pathQueue, first point first, taking each point off once it is
/// reached.
/// </summary>
public class Wrestler : MonoBehaviour
{
    public List<Transform> pathQueue = new List<Transform>();
    public float speed = 2f;

    void Update()
    {
        if (pathQueue.Count > 0)
        {
            transform.position = Vector3.MoveTowards(transform.position, pathQueue[0].position, speed * Time.deltaTime);
            if (transform.position == pathQueue[0].position)
            {
                pathQueue.RemoveAt(0);
            }
        }
    }
}
