using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's save store: every saved value goes through here. A plain wrapper over PlayerPrefs,
/// which the engine keeps in a file, so a save outlives the run. PlayerPrefs cannot list its keys, so
/// the names of the int and string keys set or read here are kept in two saved lists, and the whole
/// save can be moved to and from the server (BackEndManager).
/// </summary>
public static class SPrefs
{
    private const string IntKeyList = "SPrefsIntKeys";
    private const string StringKeyList = "SPrefsStringKeys";

    /// <summary>Returns 0 when the key has never been saved.</summary>
    public static int GetInt(string key)
    {
        KeyListLearn(IntKeyList, key);
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        KeyListAdd(IntKeyList, key);
    }

    /// <summary>
    /// Returns "" when the key has never been saved, never null: callers Split the result at once
    /// (e.g. src/UI_QuickSlot.cs:166).
    /// </summary>
    public static string GetString(string key)
    {
        KeyListLearn(StringKeyList, key);
        string value = PlayerPrefs.GetString(key, "");
        return value ?? "";
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value ?? "");
        KeyListAdd(StringKeyList, key);
    }

    /// <summary>Stored as the int 1 (true) or 0 (false); a missing key reads false.</summary>
    public static bool GetBool(string key)
    {
        KeyListLearn(IntKeyList, key);
        return PlayerPrefs.GetInt(key, 0) != 0;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        KeyListAdd(IntKeyList, key);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    /// <summary>Writes pending changes to disk (before Application.Quit, src/UI_GameOption.cs:268).</summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }

    /// <summary>Every key set or read through SPrefs with its value, an int or a string.</summary>
    public static Dictionary<string, object> ExportAll()
    {
        Dictionary<string, object> all = new Dictionary<string, object>();
        foreach (string key in KeyList(IntKeyList))
        {
            if (PlayerPrefs.HasKey(key)) all[key] = PlayerPrefs.GetInt(key, 0);
        }
        foreach (string key in KeyList(StringKeyList))
        {
            if (PlayerPrefs.HasKey(key)) all[key] = PlayerPrefs.GetString(key, "");
        }
        return all;
    }

    /// <summary>Replaces the whole save with these values (from ExportAll) and writes it to disk.</summary>
    public static void ImportAll(Dictionary<string, object> all)
    {
        PlayerPrefs.DeleteAll();
        foreach (KeyValuePair<string, object> pair in all)
        {
            if (pair.Value is int)
            {
                SetInt(pair.Key, (int)pair.Value);
            }
            else
            {
                SetString(pair.Key, pair.Value.ToString());
            }
        }
        Save();
    }

    private static string[] KeyList(string list_key)
    {
        string list = PlayerPrefs.GetString(list_key, "");
        return list.Length == 0 ? new string[0] : list.Split(',');
    }

    /// <summary>A key read from a save made before the lists were kept is added when it is read.</summary>
    private static void KeyListLearn(string list_key, string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            KeyListAdd(list_key, key);
        }
    }

    private static void KeyListAdd(string list_key, string key)
    {
        string list = PlayerPrefs.GetString(list_key, "");
        if (("," + list + ",").Contains("," + key + ","))
        {
            return;
        }
        PlayerPrefs.SetString(list_key, list.Length == 0 ? key : list + "," + key);
    }
}
