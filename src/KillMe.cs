/*
 * Counts started instances in a shared static total and lets callers destroy this object.
 */
using UnityEngine;

public class KillMe : MonoBehaviour
{
    static int notKilled = 0;

	// Use this for initialization
	void Start () {
        notKilled++;
	}

    public void Kill()
    {
        Destroy(this.gameObject);
    }
}
