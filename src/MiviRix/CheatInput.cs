/*
 * Runs text commands typed into an input field. Commands are stored in lowercase in two
 * dictionaries: in one, the handlers receive the typed text; in the other, they take no arguments.
 * Run looks up the lowercased input in the first dictionary and then the second. If neither has
 * it, Run replaces the input with RandomUtils.CheckMatch's result over all keys and shows the
 * verdict. Awake registers the instance with CurrentCheatInput, so other code can add commands
 * statically.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VelriTo;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using UnityEngine;

namespace MiviRix
{
    public class CheatInput : MonoBehaviour
    { 
        public InputField input;
        public Text result;
        Dictionary<string, Action<string>> returningCheatDictionary = new Dictionary<string, Action<string>>();
        Dictionary<string, Action> nonReturningCheatDictionary = new Dictionary<string, Action>();

        /// <summary>
        /// Builds a fresh list on each access; a key present in both dictionaries appears twice.
        /// </summary>
        List<string> AllKeys
        {
            get
            {
                List<string> keys = returningCheatDictionary.Keys.ToList();
                keys.AddRange(nonReturningCheatDictionary.Keys.ToList());
                return keys;
            }
        }

        private void Awake()
        {
            CurrentCheatInput.Set(this);
        }

        void ToggleDebugConsoles(string crap)
        {
            CurrentCheatInput.ToggleActive();
            CurrentCustomLog.ToggleActive();
        }

        void Start()
        {
            // Typing this command in any letter case hides or shows both this console and the
            // current log.
            AddReturningCheat("toggleDebugConsoles", ToggleDebugConsoles);
        }

        public void AddCheat(string key, Action cheat)
        {
            // Lowercasing here and in Run makes commands case-insensitive; adding an existing key
            // again replaces its handler.
            key = key.ToLower();
            nonReturningCheatDictionary.AddOrChangeDictionaryValue(key, cheat);
        }

        public void AddReturningCheat(string key, Action<string> cheat)
        {
            key = key.ToLower();
            returningCheatDictionary.AddOrChangeDictionaryValue(key, cheat);
        }

        public void Run()
        {
            if (returningCheatDictionary.ContainsKey(input.text.ToLower()))
            {
                result.text = "OK!";
                returningCheatDictionary[input.text.ToLower()](input.text.ToLower());
            }
            else if(nonReturningCheatDictionary.ContainsKey(input.text.ToLower()))
            {
                result.text = "OK!";
                nonReturningCheatDictionary[input.text.ToLower()]();
            }
            else
            {
                string verdict;
                input.text = RandomUtils.CheckMatch(AllKeys, input.text, out verdict);
                result.text = verdict;
            }
        }
    }
}
