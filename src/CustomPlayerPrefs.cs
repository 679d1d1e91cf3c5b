/*
 * Static pass-through to Unity's PlayerPrefs for ints, floats and strings, plus key deletion. Each
 * method forwards its arguments unchanged, so the stored data is the same as direct PlayerPrefs
 * use and the two can be mixed.
 */
using UnityEngine;

public class CustomPlayerPrefs
{
    #region int

    /// <summary>
    /// Values written through PlayerPrefs reach disk on PlayerPrefs.Save or a normal quit.
    /// </summary>
    public static void SetInt(string key, int i)
    {
        PlayerPrefs.SetInt(key, i);
    }

    public static int GetInt(string key, int i)
    {
        return PlayerPrefs.GetInt(key, i);
    }

    /// <summary>
    /// Without a default, a missing key returns 0.
    /// </summary>
    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    #endregion

    #region float

    public static void SetFloat(string key, float f)
    {
        PlayerPrefs.SetFloat(key, f);
    }

    public static float GetFloat(string key, float f)
    {
        return PlayerPrefs.GetFloat(key, f);
    }

    /// <summary>
    /// Without a default, a missing key returns 0.
    /// </summary>
    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }

    #endregion

    #region string

    public static void SetString(string key, string s)
    {
        PlayerPrefs.SetString(key, s);
    }

    public static string GetString(string key, string s)
    {
        return PlayerPrefs.GetString(key, s);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    #endregion
    /// <summary>
    /// Removes every saved key, including keys written by calling PlayerPrefs directly.
    /// </summary>
    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }
    /// <summary>
    /// Deleting a key that does not exist does nothing.
    /// </summary>
    public static void DeleteKey(string s)
    {
        PlayerPrefs.DeleteKey(s);
    }
}
