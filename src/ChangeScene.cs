/*
 * Loads the scene at the build index in levelInt, which replaces all scenes that are currently
 * loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour
{
    public int levelInt;
    public void Change()
    {

        SceneManager.LoadScene(levelInt);
    }
}
