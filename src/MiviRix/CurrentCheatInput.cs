/*
 * Static access point to the most recently registered CheatInput. Every call does nothing until
 * Set runs, so commands added before the console's Awake are dropped rather than queued.
 */
using UnityEngine;
using MiviRix;
using System;

namespace MiviRix
{ 
    public static class CurrentCheatInput
    {
        static CheatInput current;

        public static void ToggleActive()
        {
            if (current != null)
            {
                current.transform.gameObject.SetActive(!current.transform.gameObject.activeSelf);
            }
        }

        public static void Set(CheatInput cheatInput)
        {
            current = cheatInput;
        }

        public static void AddCheat(string key, Action cheat)
        {
            if (current != null)
            {
                current.AddCheat(key, cheat);
            }
        }

        public static void AddReturningCheat(string key, Action<string> cheat)
        {
            if (current != null)
            {
                current.AddReturningCheat(key, cheat);
            }
        }

        public static void SetResultText(string s)
        {
            if(current != null)
            {
                // Writes straight to the console's result label, which Run overwrites on the next
                // command.
                current.result.text = s;
            }
        }
    }
}
