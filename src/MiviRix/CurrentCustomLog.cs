/*
 * Static front end for the current CustomDebugLog. Plain log lines written before a logger is set
 * are buffered, then flushed in order ahead of the next line once a logger exists. Dynamic
 * key/value entries are dropped when no logger is set. A shared stopwatch, started by the first
 * LogTimeStamp call, provides the milliseconds.
 */
using System.Collections.Generic;
using UnityEngine;
using MiviRix;
using System.Diagnostics;

namespace MiviRix
{
    public static class CurrentCustomLog
    {
        static CustomDebugLog current;
        /// <summary>
        /// Starts at the first LogTimeStamp call; StopWatchEllapsedMilliseconds reads 0 before
        /// that.
        /// </summary>
        static Stopwatch stopWatch = new Stopwatch();
        static List<string> toBeDebugLogged = new List<string>();

        public static void ToggleActive()
        {
            if (current != null)
            {
                current.transform.gameObject.SetActive(!current.transform.gameObject.activeSelf);
            }
        }

        public static void Set(CustomDebugLog logger)
        {
            current = logger;
        }

        public static void LogTimeStamp(object caller, string message = "")
        {
            if(!stopWatch.IsRunning)
            {
                stopWatch.Start();
            }

            Log("Time stamp: " + stopWatch.ElapsedMilliseconds + ", caller " + caller.ToString() + " " + message);
        }

        public static void Log(object log)
        {
            Log(log.ToString());
        }

        public static void Log(string log)
        {
            if (current != null)
            {
                if(toBeDebugLogged.Count > 0)
                {
                    foreach(string s in toBeDebugLogged)
                    {
                        current.Log(s);
                    }
                }

                // Cleared right after flushing, so each buffered line reaches the logger once.
                toBeDebugLogged.Clear();
                current.Log(log);
            }
            else
            {
                toBeDebugLogged.Add(log);
            }
        }

        public static void LogDynamic(string key, object logData)
        {
            LogDynamic(key, logData.ToString());
        }

        public static void LogDynamic(string key, string logData)
        {
            if(current == null)
            {
                return;
            }

            // Computed before storing: it is true for a new key or a changed value, e.g. a value
            // going from 59 to 60, which highlights that key. An unchanged value only redraws.
            bool refreshWithNew = !current.listenerSlots.ContainsKey(key) || logData != current.listenerSlots[key];

            current.listenerSlots.AddOrChangeDictionaryValue(key, logData);

            if (refreshWithNew)
            {
                current.Refresh(key);
            }
            else
            {
                current.Refresh();
            }
        }

        public static long StopWatchEllapsedMilliseconds
        {
            get
            {
                return stopWatch.ElapsedMilliseconds;
            }
        }
    }
}
