/*
 * Pairs a UI button with its child label and passes a stored payload to an assigned callback when
 * SendData runs.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

public class ButtonAndText : MonoBehaviour
{
    public Button button;
    public Text text;

    public object someData;
    public Action<object> onSendData;
    public Action noArgsSendData;

    public void SendData()
    {
        // The payload-taking callback takes precedence. If neither callback is set, the call does
        // nothing.
        if(onSendData != null)
        {
            onSendData(someData);
        }
        else if(noArgsSendData != null)
        {
            noArgsSendData();
        }
    }

    [ContextMenu("get button and text")]
    public void GetButtonAndText()
    {
        button = GetComponent<Button>();
        text = GetComponentInChildren<Text>();
    }
}
