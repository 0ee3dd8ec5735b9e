// Stand-in for the Unity engine: the phone, with its screen, keys, clock, storage and dice.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public enum KeyCode { Space, Escape }

public enum RuntimePlatform { Android }

/// <summary>
/// Fixed and settable; Unity's is read-only and measured.
/// </summary>
public static class Time { public static float deltaTime = 1 / 60f; }

public static class Input
{
    internal static readonly HashSet<KeyCode> down = new();
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
}

public static class Application
{
    public static RuntimePlatform platform => RuntimePlatform.Android;
    public static event Action quitting;
    /// <summary>
    /// Only raises quitting; Unity also shuts the player down.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
}

public static class Screen
{
    public static int width => 1080;
    public static int height => 1920;
}

public class Camera
{
    public static readonly Camera main = new();

    // orthographic, centred on the origin, with a half-height of 5 units
    public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0) * (10f / Screen.height);
}

public static class PlayerPrefs
{
    const string path = "PlayerPrefs.json";

    static Dictionary<string, int> Load() => File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(path)) : new();

    public static bool HasKey(string key) => Load().ContainsKey(key);

    public static int GetInt(string key) => Load().GetValueOrDefault(key);

    public static void SetInt(string key, int value)
    {
        var prefs = Load();
        prefs[key] = value;
        File.WriteAllText(path, JsonSerializer.Serialize(prefs));
    }
}

public static class Random
{
    static readonly System.Random random = new();

    // max is left out; when max is below min the number still falls between the two
    public static int Range(int min, int max) => random.Next(Math.Min(min, max), Math.Max(min, max));
}
