/*
 * Caches component references set in the inspector and looks them up either by type or by string
 * key. It also holds a data payload that SendData forwards to a callback. Each lookup scans its
 * whole list on every call and keeps the last match, so when several entries qualify, the later
 * one wins. If nothing matches, the lookup returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class ComponentHolder : MonoBehaviour
{

    public List<Component> components;
    public List<ComponentWithStringKey> componentsWithKeys;


    public object data;
    public Action<object> onDataSend;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public T GetCachedComponent<T>() where T : class
    {
        T temp = null;
        
        foreach(Component c in components)
        {
            // The 'as' cast gives null for components that are not a T, so only matching
            // components are kept.
            if (c as T != null)
            {
                temp = c as T;
            }
        }

        return temp;
    }

    public T GetCachedComponent<T>(string key) where T : class
    {
        T temp = null;

        foreach (ComponentWithStringKey c in componentsWithKeys)
        {
            if (c.key == key)
            {
                temp = c.GetMyValue() as T;
            }
        }

        return temp;
    }

    public void SendData()
    {
        // Nothing is sent when no callback is assigned.
        if(onDataSend != null)
        {
            onDataSend(data);
        }
    }

    public enum ComponentType { Unspecified, Image, Text }

    [Serializable]
    public class ComponentWithStringKey
    {
        public ComponentType componentType;
        [SerializeField]
        private Component component;
        [SerializeField]
        private Text text;
        [SerializeField]
        private Image image;

        public string key;

        /// <summary>
        /// Returns the serialized field chosen by componentType. Unspecified, or any other value,
        /// falls back to the generic component field.
        /// </summary>
        public Component GetMyValue()
        {
            if(componentType == ComponentType.Image)
            {
                return image;
            }
            else if(componentType == ComponentType.Text)
            {
                return text;
            }

            return component;
        }
    }
}
