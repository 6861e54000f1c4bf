/*
 * Writes Value to the named player pref as an int, 1 for true and 0 for false.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using PRIBEVAN;

public class CreatePlayerPrefsEntryWithBoolName : ManagedBehaviour
{
    public string PlayerPrefsEntryName;
    public bool Value;

    public void CreateAndSetEntry()
    {
        AppSettings.SetPlayerPref<int>(PlayerPrefsEntryName, Convert.ToInt32(Value));
    }
}
