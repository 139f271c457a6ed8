/*
 * A serializable pick-one string: possibleValues holds the choices and selectedIndex the current
 * pick. Value and ToString return the chosen entry. An out-of-range index or a null array logs an
 * error and returns an empty string instead of throwing.
 */
using System;
using UnityEngine;

[Serializable]
public class PopUpString {
    public int selectedIndex = 0;
    public string[] possibleValues = { string.Empty };

    public PopUpString(params string[] values) {
        possibleValues = values;
    }

    public PopUpString() {

    }

    public string Value {
        get {
            try {
                return possibleValues[selectedIndex];
            }
            catch {
                Debug.LogError("popupstring exception");
                return string.Empty;
            }
        }
    }

    public override string ToString() {

        return Value;
    }
}
