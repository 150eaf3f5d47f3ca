using UnityEngine;

/// <summary>
/// The game's save store: every saved value goes through here. A plain wrapper over PlayerPrefs,
/// which the engine keeps in a file, so a save outlives the run.
/// </summary>
public static class SPrefs
{
    /// <summary>Returns 0 when the key has never been saved.</summary>
    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    /// <summary>
    /// Returns "" when the key has never been saved, never null: callers Split the result at once
    /// (e.g. src/UI_QuickSlot.cs:166).
    /// </summary>
    public static string GetString(string key)
    {
        string value = PlayerPrefs.GetString(key, "");
        return value ?? "";
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value ?? "");
    }

    /// <summary>Stored as the int 1 (true) or 0 (false); a missing key reads false.</summary>
    public static bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key, 0) != 0;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    /// <summary>Writes pending changes to disk (before Application.Quit, src/UI_GameOption.cs:266).</summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
