using System;
using System.Collections.Generic;
using VelriTo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a vertical list of text rows under a fresh holder object.
/// </summary>
public class ListSpawner : MonoBehaviour
{
    public ListSpawnerSettings settings = new ListSpawnerSettings();
    public List<RectTransform> listItems = new List<RectTransform>();

    [ContextMenu("test")]
    void TestList()
    {
        List<string> stuff = new List<string>();
        RandomUtils.AddMultiple(stuff, "penis", "kyrpä", "vittu");
        MakeStaticList(stuff);
    }

    public void MakeStaticList(List<string> data, ListSpawnerSettings listSettings = null)
    {
        //clear old items if any
        RandomUtils.DestroyGameObjectsAndClear(listItems);

        //if list settings is used then replace current settings  with provided as parameter
        if (listSettings != null) { settings = listSettings; }

        // Scrollable lists always throw.
        if (settings.scrollable) { throw new NotImplementedException(); }

        //we need to convert string to text object
        //and text object to rect transform since
        //thats what our layout group is powered by
        for (int i = 0; i < data.Count; i++)
        {
            // Each row is a holder sized by LayoutElement with a child Text filling it.
            GameObject newObject = new GameObject();

            //finn rect transform to position stuff
            listItems.Add(newObject.AddComponent<RectTransform>());

            //add height if there is none
            LayoutElement layoutElement = newObject.AddComponent<LayoutElement>();
            // Without a minimum height the layout group would give rows zero height.
            layoutElement.minHeight = settings.minimunHeight;

            //create the new textobject as a child to the holder rect transform we just created
            GameObject textObject = new GameObject();
            // Parenting before zeroing keeps the stretch anchors relative to the holder.
            textObject.transform.SetParent(newObject.transform);
            ZeroRectTransform(textObject.AddComponent<RectTransform>());
            Text t = textObject.AddComponent<Text>();
            t.text = data[i];
            t.font = settings.font;
            t.color = settings.fontColor;
            t.fontSize = settings.fontSize;
        }

        // Passes the same list, so MakeGenericList keeps it rather than destroying it.
        MakeGenericList(listItems);
    }

    public void MakeGenericList(List<RectTransform> listItems)
    {
        // A different list replaces the old one, whose objects are destroyed first.
        if (this.listItems != listItems)
        {
            RandomUtils.DestroyGameObjectsAndClear(this.listItems);
            this.listItems = listItems;
        }

        // Each call adds another holder; earlier empty holders are left in place.
        GameObject holder = new GameObject();
        //zero out the rect transform of the holder so that it would follow the the spawn objects own rect transform
        RectTransform rt = holder.AddComponent<RectTransform>();
        holder.transform.SetParent(transform);
        ZeroRectTransform(rt);

        //create a new vertical layout group components and make it to auto distinct its
        //children properly using rect transform so that it would not overlap itself
        VerticalLayoutGroup vlg = holder.AddComponent<VerticalLayoutGroup>();
        // Rows keep their own heights instead of being stretched.
        vlg.childForceExpandHeight = false;

        //assign those new rect transforms to be children o our holder class thus ordering them by
        //the provided layout group settings above
        foreach (RectTransform rT in listItems)
        {
            rT.SetParent(holder.transform);
        }
    }

    /// <summary>
    /// Stretches the rect to fill its parent exactly.
    /// </summary>
    public static void ZeroRectTransform(RectTransform rect)
    {
        rect.anchorMax = Vector2.one;
        rect.anchorMin = Vector2.zero;
        rect.anchoredPosition = Vector2.zero;
        rect.sizeDelta = Vector2.zero;
    }

    [Serializable]
    public class ListSpawnerSettings
    {
        public Font font;
        public Color fontColor = Color.black;
        public float minimunHeight = 25;
        public int fontSize = 12;
        public bool scrollable;
    }
}
