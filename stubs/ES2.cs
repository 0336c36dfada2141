// Stand-in for Easy Save 2 (ES2): each key is a file path under Application.persistentDataPath,
// holding the value as text (an array a value a line), so data lasts between runs.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2
{
    public static bool Exists(string key)
    {
        return File.Exists(PathOf(key));
    }

    public static void Save<T>(T value, string key)
    {
        Write(key, Convert.ToString(value, CultureInfo.InvariantCulture));
    }

    public static void Save<T>(T[] values, string key)
    {
        Write(key, string.Join("\n", values.Select(value => Convert.ToString(value, CultureInfo.InvariantCulture))));
    }

    public static T Load<T>(string key)
    {
        return Parse<T>(File.ReadAllText(PathOf(key)));
    }

    public static T[] LoadArray<T>(string key)
    {
        return File.ReadAllLines(PathOf(key)).Select(Parse<T>).ToArray();
    }

    static T Parse<T>(string text)
    {
        return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
    }

    static string PathOf(string key)
    {
        return Path.Combine(Application.persistentDataPath, key);
    }

    static void Write(string key, string text)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(PathOf(key)));
        File.WriteAllText(PathOf(key), text);
    }
}
