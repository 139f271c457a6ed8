/*
 * Spawns 30 copies of an error template on a canvas, one every 0.1 seconds, with each copy offset
 * 5 units further left and down. Give refuses to start again while the unresolved count stays
 * above zero; Giving sets that count to 30 and ResolveError decrements it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GiveErrors : MonoBehaviour
{
    public static GiveErrors instance;
    public Canvas errorCanvas;
    public GameObject errorGo;
    int unResolved;

    private void Awake()
    {
        instance = this;
    }

    [ContextMenu("give")]
    public void Give()
    {
        if(unResolved > 0)
        {
            return;
        }

        StartCoroutine(Giving());
    }

    public void ResolveError()
    {
        unResolved--;
    }

    public IEnumerator Giving()
    {

        unResolved = 30;

        for (int i = 0; i < 30; i++)
        {
            // The template is active only while it is copied, so each clone starts active while
            // the template itself stays hidden.
            errorGo.SetActive(true);
            GameObject go = Instantiate(errorGo);
            go.transform.SetParent(errorCanvas.transform, false);
            RectTransform templateRect = errorGo.GetComponent<RectTransform>();

            // Moves the template itself, so the offset builds up from copy to copy and persists
            // after the loop.
            templateRect.anchoredPosition = new Vector2(templateRect.anchoredPosition.x - 5, templateRect.anchoredPosition.y - 5);
            errorGo.SetActive(false);

            yield return new WaitForSeconds(0.1f);
        }
    }
}
