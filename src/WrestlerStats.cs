/*
 * Declares shared contracts: a settings ID, items shown in a selection window, and the kinds of
 * wrestler AI action.
 */
using UnityEngine;
public interface ISettingsClass
{ 
    string SettingsID { get; }
}
public interface ISelectionWindowItem
{ 
    bool ConfirmationPrequisities { get; }
    string Name { get; }
    string Description { get; }

    object value { get; }
}

public enum WrestlerAIActionType
{
    Walking,
    Chanting,
    Attacking
}
