// Stands in for Unity's engine, which can't run here and is not rebuilt: the UI components, events
// and scene loading that the scripts in src/ call. Nothing is drawn; the components hold their values.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Font font;
        public Color color = Color.black;
        public int fontSize = 14;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
    }

    public class LayoutElement : MonoBehaviour
    {
        public float minHeight = -1;
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
        public bool childForceExpandHeight = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single, Additive
    }

    public static class SceneManager
    {
        /// <summary>
        /// The build indices of the scenes loaded, in the order loaded. No scene holds objects here.
        /// </summary>
        public static readonly List<int> loadedScenes = new List<int>();

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Host.objects.ToArray())
                {
                    if (go.transform.parent == null && !go.dontDestroy)
                    {
                        Object.Destroy(go);
                    }
                }
                loadedScenes.Clear();
            }
            loadedScenes.Add(sceneBuildIndex);
        }
    }
}
