// Stand-in for UnityEngine's services: Debug, Random, PlayerPrefs, Application, JsonUtility, LayerMask and inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message) => Console.Out.WriteLine(message);

    public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);

    public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
}

public static class Random
{
    static System.Random r = new();

    public static void InitState(int seed) => r = new System.Random(seed);

    public static int Range(int min, int max) => min < max ? r.Next(min, max) : min;
}

public static class PlayerPrefs
{
    static Dictionary<string, string> d;
    static string at;

    static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

    static Dictionary<string, string> D
    {
        get
        {
            if (at != FilePath)
            {
                at = FilePath;
                d = File.Exists(at) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(at)) : new();
            }
            return d;
        }
    }

    static void Set(string key, IFormattable v)
    {
        D[key] = v.ToString(null, CultureInfo.InvariantCulture);
        // Every set writes the whole file at once, whereas Unity keeps changes in memory until
        // Save or quit.
        Save();
    }

    public static void SetInt(string key, int value) => Set(key, value);

    public static void SetFloat(string key, float value) => Set(key, value);

    public static void SetString(string key, string value)
    {
        D[key] = value;
        Save();
    }

    public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;

    public static float GetFloat(string key, float defaultValue = 0) => D.TryGetValue(key, out var s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;

    public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var s) ? s : defaultValue;

    public static void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(D));
    }
}

public enum NetworkReachability
{
    NotReachable,
    ReachableViaLocalAreaNetwork
}

public static class Application
{
    public static string persistentDataPath = Path.GetFullPath("data");
    /// <summary>
    /// This is fixed at local-network reachability, unlike Unity, which reports the device's real
    /// connection.
    /// </summary>
    public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

    /// <summary>
    /// Nothing is opened here; the link is only logged, while Unity hands it to the system browser.
    /// </summary>
    public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
}

public static class JsonUtility
{
    static readonly JsonSerializerOptions options = new() { IncludeFields = true };

    public static T FromJson<T>(string json)
    {
        if (string.IsNullOrWhiteSpace(json))
            return default;
        try
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
        catch (JsonException e)
        {
            throw new ArgumentException(e.Message, e);
        }
    }
}

public struct LayerMask
{
    public int value;

    public static implicit operator LayerMask(int v) => new LayerMask { value = v };
}

public class SerializeField : Attribute
{
}

public class HideInInspector : Attribute
{
}

public class RequireComponent : Attribute
{
    internal readonly Type type;

    public RequireComponent(Type type)
    {
        this.type = type;
    }
}

public class TooltipAttribute : Attribute
{
    public TooltipAttribute(string tooltip)
    {
    }
}

public class SpaceAttribute : Attribute
{
    public SpaceAttribute(float height = 8)
    {
    }
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max)
    {
    }
}

public class CreateAssetMenuAttribute : Attribute
{
    public string menuName;
}
