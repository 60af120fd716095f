/*
 * Wraps PlayerPrefs so every key is stored as appid + "_" + key, keeping this game's entries apart
 * from other games sharing the same storage. Init must be called first: until then every method
 * logs an error, reads return 0 or an empty string, and writes do nothing. Each setter also
 * records the plain key in a tab-separated list saved under the appid itself, which DeleteAll
 * walks to remove only this game's entries before deleting the list.
 */
using UnityEngine;

public class SSWPrefs
{
    //需要被初始化的ID，从平台后台获得
    public static string sswAppid = "YOUR_SSW_APPID";

    /// <summary>
    /// Set only by Init; checkInit gates every public method on it.
    /// </summary>
    private static bool hasInited = false;

    //需要初始化，初始化后，读取存储则会自动拼接随身玩id，以便区分存储空间，达到不与其他游戏merge的效果
    public static void Init(string sswAppid)
    {
        SSWPrefs.sswAppid = sswAppid;
        hasInited = true;
    }

    //检查是否初始化，没有初始化则提示，初始化了就直接返回true
    static bool checkInit()
    {
        if (!hasInited)
        {
            Debug.LogError("请先初始化随身玩id,在使用SSWPrefs之前先调用SSWPrefs.Init(\"sswappid\")");
            return false;
        }
        return true;
    }

    //在sswAppid键下记下本游戏存过的key，DeleteAll只删除这些，不删除其他游戏的存储
    static void AddKey(string key)
    {
        // The list starts as a single tab and each key is appended with a trailing tab, so after
        // saving a and b it holds tab,a,tab,b,tab; searching for tab+key+tab then matches whole
        // keys only, so saving ab is not mistaken for a.
        string keys = PlayerPrefs.GetString(sswAppid, "\t");
        if (!keys.Contains("\t" + key + "\t"))
        {
            PlayerPrefs.SetString(sswAppid, keys + key + "\t");
        }
    }

    public static bool HasKey(string key)
    {
        if (!checkInit())
        {
            return false;
        }
        // Only the prefixed name is checked, so a key of the same name written straight to
        // PlayerPrefs is not found.
        if (PlayerPrefs.HasKey(sswAppid + "_" + key))
        {
            return true;
        }
        return false;
    }

    public static void SetInt(string key, int value)
    {
        if (!checkInit())
        {
            return;
        }
        PlayerPrefs.SetInt(sswAppid + "_" + key, value);
        AddKey(key);
    }

    public static void SetFloat(string key, float value)
    {
        if (!checkInit())
        {
            return;
        }
        PlayerPrefs.SetFloat(sswAppid + "_" + key, value);
        AddKey(key);
    }

    public static void SetString(string key, string value)
    {
        if (!checkInit())
        {
            return;
        }
        PlayerPrefs.SetString(sswAppid + "_" + key, value);
        AddKey(key);
    }

    /// <summary>
    /// Before Init this returns 0, not defaultValue.
    /// </summary>
    public static int GetInt(string key, int defaultValue)
    {
        if (!checkInit())
        {
            return 0;
        }
        return PlayerPrefs.GetInt(sswAppid + "_" + key, defaultValue);
    }

    public static int GetInt(string key)
    {
        if (!checkInit())
        {
            return 0;
        }
        return PlayerPrefs.GetInt(sswAppid + "_" + key);
    }

    public static float GetFloat(string key, float defaultValue)
    {
        if (!checkInit())
        {
            return 0;
        }
        return PlayerPrefs.GetFloat(sswAppid + "_" + key, defaultValue);
    }

    public static float GetFloat(string key)
    {
        if (!checkInit())
        {
            return 0;
        }
        return PlayerPrefs.GetFloat(sswAppid + "_" + key);
    }

    public static string GetString(string key, string defaultValue)
    {
        if (!checkInit())
        {
            return string.Empty;
        }
        return PlayerPrefs.GetString(sswAppid + "_" + key, defaultValue);
    }

    public static string getString(string key)
    {
        if (!checkInit())
        {
            return string.Empty;
        }
        return PlayerPrefs.GetString(sswAppid + "_" + key);
    }

    public static void DeleteKey(string key)
    {
        if (!checkInit())
        {
            return;
        }
        PlayerPrefs.DeleteKey(sswAppid + "_" + key);
    }

    public static void DeleteAll()
    {
        if (!checkInit())
        {
            return;
        }
        // For the list tab,a,tab,b,tab the split yields an empty string, a, b and another empty
        // string.
        foreach (string key in PlayerPrefs.GetString(sswAppid, "").Split('\t'))
        {
            PlayerPrefs.DeleteKey(sswAppid + "_" + key);
        }
        // The key list is removed last, so the next setter starts a fresh list.
        PlayerPrefs.DeleteKey(sswAppid);
    }

    public static void Save()
    {
        if (!checkInit())
        {
            return;
        }
        // Flushes all of PlayerPrefs, not only this game's prefixed keys.
        PlayerPrefs.Save();
    }
}
