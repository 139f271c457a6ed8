/*
 * Exposes Quit, which closes a built player; the editor ignores Application.Quit.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour
{

    public void Quit()
    {
        Application.Quit();
    }
}
