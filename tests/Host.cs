using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using Xunit;

// The scripts keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the engine stand-in the way the example does, and reads what was logged.</summary>
internal static class Host
{
    public static StringWriter Log;

    /// <summary>
    /// Default settings, then a play session whose first scene <paramref name="build"/> fills (by
    /// default <see cref="Scene"/>), then ten seconds on, past any duck or voice line of an earlier test.
    /// </summary>
    public static void Start(Action build = null)
    {
        ArenaSettings.MasterVolume = ArenaSettings.MusicVolume = ArenaSettings.SfxVolume = 1f;
        ArenaSettings.AnnouncerVolume = ArenaSettings.UiVolume = ArenaSettings.BloomScale = 1f;
        ArenaSettings.MasterMuted = ArenaSettings.MusicMuted = ArenaSettings.SfxMuted = false;
        ArenaSettings.AnnouncerMuted = ArenaSettings.UiMuted = false;
        ArenaSettings.AnnouncerEnabled = ArenaSettings.ExtraEffects = true;
        ArenaSettings.Antialiasing = 2;
        Time.timeScale = 1f;
        Log = new StringWriter();
        Console.SetOut(Log);
        Player.Start(typeof(ArenaAudio).Assembly, "SampleScene", build ?? Scene);
        Player.Advance(10f);
    }

    /// <summary>A floor x -30..50, z -25..35; a Volume authoring every effect; a main camera.</summary>
    public static void Scene()
    {
        Floor(new Vector3(80f, 0.2f, 60f));
        AddVolume();
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.AddComponent<UniversalAdditionalCameraData>();
    }

    public static GameObject Floor(Vector3 size)
    {
        var ground = new GameObject("Ground");
        ground.transform.parent = new GameObject("Arena").transform;
        ground.AddComponent<MeshRenderer>().bounds = new Bounds(new Vector3(10f, 0f, 5f), size);
        return ground;
    }

    public static VolumeProfile AddVolume()
    {
        var shared = ScriptableObject.CreateInstance<VolumeProfile>();
        shared.name = "Shared";
        shared.Add<Bloom>().intensity.value = 1.2f;
        shared.Add<Vignette>().intensity.value = 0.3f;
        shared.Add<FilmGrain>().intensity.value = 0.2f;
        shared.Add<ChromaticAberration>().intensity.value = 0.1f;
        shared.Add<ColorAdjustments>().saturation.value = 10f;
        new GameObject("Volume").AddComponent<Volume>().sharedProfile = shared;
        return shared;
    }

    /// <summary>How many lines logged since the start hold <paramref name="text"/>.</summary>
    public static int Count(string text) => Regex.Matches(Log.ToString(), Regex.Escape(text)).Count;
}

/// <summary>A long-lived system that notes every hook it is told, and can throw.</summary>
public class Probe : MonoBehaviour, ArenaSystems.IArenaLifecycle
{
    public static readonly List<string> Told = new List<string>();
    public bool Throws;

    public void OnArenaUnloading() => Note("unloading");
    public void OnArenaLoaded() => Note("loaded");

    private void Note(string what)
    {
        if (Throws)
        {
            throw new InvalidOperationException(name);
        }
        Told.Add(name + " " + what);
    }
}
