/*
 * Keeps named byte flags for the farm in a list of key/value pairs, found by a linear search on
 * the key. LoadFlags adopts the loaded save's list object, so later SetFlag calls write into that
 * same list. Each accessor first creates an empty list if none exists.
 */
using System.Collections.Generic;
using UnityEngine;

public static class FarmFlags
{
    static public List<KeyValuePair<string, byte>> Flags { get; private set; }

    static public void NewFlags()
    {
        Flags = new List<KeyValuePair<string, byte>>();
    }

    // functions
    static public void LoadFlags()
    {
        Flags = SaveData.farmSave.farmFlags;
        if (Flags == null)
        {
            Flags = new List<KeyValuePair<string, byte>>();
        }
        Debug.Log("<color=green>Flags loaded.</color> " + Flags.Count + " flags set.");
    }

    static public void SetFlag(string key, byte value)
    {
        if (Flags == null)
        {
            Flags = new List<KeyValuePair<string, byte>>();
        }
        for (int i = 0; i < Flags.Count; i++)
        {
            if (Flags[i].Key.Equals(key))
            {
                // A KeyValuePair cannot be changed in place, so the entry is replaced whole at the
                // same position.
                Flags[i] = new KeyValuePair<string, byte>(key, value);
                return;
            }
        }
        Flags.Add(new KeyValuePair<string, byte>(key, value));
    }

    static public byte GetFlag(string key)
    {
        if (Flags == null)
        {
            Flags = new List<KeyValuePair<string, byte>>();
        }
        for (int i = 0; i < Flags.Count; i++)
        {
            if (Flags[i].Key.Equals(key))
            {
                return Flags[i].Value;
            }
        }
        // A key that was never set reads as 0, the same as a key set to 0.
        return 0;
    }

}
