/*
 * On start, adds build scenes 3 and 4 on top of the current scene. Releasing X later loads scene 1
 * on its own, which unloads everything else.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class FuckYouEveryOne : MonoBehaviour
{

	// Use this for initialization
	void Start () {
        SceneManager.LoadScene(3, LoadSceneMode.Additive);
        SceneManager.LoadScene(4, LoadSceneMode.Additive);
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.X))
        SceneManager.LoadScene(1);
    }
}
