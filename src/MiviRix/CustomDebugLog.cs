/*
 * UI console with two areas: a log with the newest line first, and a table of named values fed by
 * CurrentCustomLog.LogDynamic. Keys whose values just changed are drawn in yellow until a
 * one-second coroutine clears the highlight set, and the clearing flag prevents overlapping
 * timers. Awake registers the instance as the current logger and can optionally keep it across
 * scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MiviRix;
using VelriTo;
using System.Diagnostics;

namespace MiviRix
{
    public class CustomDebugLog : MonoBehaviour
    {
        /// <summary>
        /// Counts lines since the last wipe; at the 200th line the history is dropped, leaving only
        /// that newest line.
        /// </summary>
        int lines = 0;
        Stopwatch stopWatch;
        public Text logText;
        public Text dynamic;
        public Dictionary<string, string> listenerSlots = new Dictionary<string, string>();
        List<string> newKeys = new List<string>();
        string normalLogs = string.Empty;

        public static CustomDebugLog customDebugLog;

        public bool setNotActiveOnStart;
        public bool pressF12ToToggle;
        public bool dontDestroyOnLoad;

        bool clearing;

        private void Awake()
        {
            CurrentCustomLog.Set(this);

            if(dontDestroyOnLoad)
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        // Start is called before the first frame update
        void Start()
        {
            CurrentCustomLog.LogTimeStamp(this, "start");

            if (pressF12ToToggle)
            {
                InvokeAction.Invoke(() => Input.GetKeyUp(KeyCode.F12), () => { gameObject.SetActive(!gameObject.activeSelf); }, true, false);
            }

            if (setNotActiveOnStart)
            {
                gameObject.SetActive(false);
            }
            else
            {
                StartCoroutine(LogStartUpTime());
            }
        }

        /// <summary>
        /// Stamps the time at the first fixed-update point, to pair with the stamp logged at the
        /// start of Start.
        /// </summary>
        IEnumerator LogStartUpTime()
        {
            yield return new WaitForFixedUpdate();
            CurrentCustomLog.LogTimeStamp(this, "Fixed update");
        }

        public void Refresh(string newValue)
        {
            if (!newKeys.Contains(newValue))
            {
                newKeys.Add(newValue);
            }

            Refresh();

            // A timer starts only when none is running and the object is active, since an inactive
            // object cannot start coroutines. Keys added while a timer runs are cleared with it,
            // so they may stay highlighted for less than a second.
            if(!clearing && gameObject.activeSelf)
            {
                StartCoroutine(ClearNew());
            }
        }

        IEnumerator ClearNew()
        {
            clearing = true;
            yield return new WaitForSeconds(1f);
            newKeys.Clear();
            clearing = false;
        }

        private void OnDisable()
        {
            // Deactivation stops ClearNew, so the next changed value starts a new clear.
            clearing = false;
        }

        public void Refresh()
        {
            logText.text = normalLogs + "\n";
            dynamic.text = string.Empty;

            foreach (KeyValuePair<string, string> s in listenerSlots)
            {
                if (newKeys.Contains(s.Key))
                {
                    dynamic.text += "\n<color=yellow>" + s.Key + "\t" + s.Value + "</color>";
                }
                else { 
                    dynamic.text += "\n" + s.Key + "\t" + s.Value; 
                }
            }
        }

        public void Log(string log)
        {
            lines++;

            if(lines == 200)
            {
                lines = 0;
                normalLogs = string.Empty;
            }
            // Prepended, so the newest line is at the top.
            normalLogs = log + "\n" + normalLogs;
            Refresh();
        }
    }
}
