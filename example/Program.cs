// Plays the engine's part through the stand-in (stubs/), then a game script's part: each job of
// the arena scripts called and what comes back printed.
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;

/// <summary>
/// Implements the lifecycle interface that ArenaSystems calls, so the systems section can show
/// which notifications reach an attached component. Each callback only prints a line.
/// </summary>
public class ScoreKeeper : MonoBehaviour, ArenaSystems.IArenaLifecycle
{
    public void OnArenaUnloading() => Console.WriteLine("  ScoreKeeper: arena unloading");
    public void OnArenaLoaded() => Console.WriteLine("  ScoreKeeper: arena loaded");
}

public static class Program
{
    public static void Main()
    {
        // Both are filled inside the scene-building callback and read afterwards. The graphics
        // section uses them to compare the runtime profile with the authored asset and to read the
        // camera's antialiasing mode.
        VolumeProfile shared = null;
        UniversalAdditionalCameraData cameraData = null;
        // Player.Start destroys all objects and runs the scripts' hooks up to BeforeSceneLoad. It
        // then loads SampleScene, invokes this callback, and only after that runs the
        // AfterSceneLoad hooks, so those hooks find the arena, volume and camera built here.
        Player.Start(typeof(ArenaAudio).Assembly, "SampleScene", () =>
        {
            var arena = new GameObject("Arena");
            var ground = new GameObject("Ground");
            ground.transform.parent = arena.transform;
            // Centre (10, 0, 5) and size 80 × 60 put the floor at x −30..50 and z −25..35. Those
            // are the limits the floor section prints.
            ground.AddComponent<MeshRenderer>().bounds = new Bounds(new Vector3(10f, 0f, 5f), new Vector3(80f, 0.2f, 60f));

            // These are the authored levels. Graphics settings later write scaled copies into the
            // volume's runtime profile, so bloom 1.2 at scale 0.5 becomes 0.6 there while this
            // asset keeps 1.2.
            shared = ScriptableObject.CreateInstance<VolumeProfile>();
            shared.name = "ArenaPost";
            shared.Add<Bloom>().intensity.value = 1.2f;
            shared.Add<Vignette>().intensity.value = 0.3f;
            shared.Add<FilmGrain>().intensity.value = 0.2f;
            shared.Add<ChromaticAberration>().intensity.value = 0.1f;
            shared.Add<ColorAdjustments>().saturation.value = 10f;
            new GameObject("Global Volume").AddComponent<Volume>().sharedProfile = shared;

            // Camera.main returns only a camera on an active object tagged MainCamera, so this tag
            // is what lets graphics code reach the camera data.
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            cameraData = cam.AddComponent<UniversalAdditionalCameraData>();
        });

        Console.WriteLine("== bus gain");
        // By the squared curves the audio tests check, Sfx reads 0.8² = 0.64 and Music reads 0.64
        // × 0.5² = 0.16. The muted Ui bus reads 0.
        ArenaSettings.MasterVolume = 0.8f;
        ArenaSettings.MusicVolume = 0.5f;
        ArenaSettings.UiMuted = true;
        foreach (AudioBus bus in Enum.GetValues(typeof(AudioBus)))
        {
            Console.WriteLine($"  {bus}: {ArenaAudio.Gain(bus):0.0000}");
        }
        // Master goes back to 1 so later rows show the bus and duck factors alone. Music stays at
        // 0.5, so it reads 0.25.
        ArenaSettings.MasterVolume = 1f;

        Console.WriteLine("== kill duck, depth 0.35 over 0.7 s");
        // The tests expect depth 0.35 to hold Sfx at 0.65 for the first half of 0.7 s, then
        // release it linearly. Rows at t+0, 0.175 and 0.35 read 0.65, and t+0.525 reads 0.825. The
        // not-duckable read and Music are untouched.
        ArenaAudio.DuckPulse(0.35f, 0.7f);
        for (int i = 0; i < 5; i++)
        {
            Console.WriteLine($"  t+{0.175f * i:0.000}: Sfx {ArenaAudio.Gain(AudioBus.Sfx):0.000}, Sfx not duckable {ArenaAudio.Gain(AudioBus.Sfx, false):0.000}, Music {ArenaAudio.Gain(AudioBus.Music):0.000}");
            Player.Advance(0.175f);
        }

        Console.WriteLine("== announcer line");
        // While VoiceUntil is ahead of game time, the tests expect Sfx to be capped at 0.62.
        // Disabling the announcer lifts the cap.
        ArenaAudio.VoiceUntil = Time.time + 1f;
        Console.WriteLine($"  speaking: Sfx {ArenaAudio.Gain(AudioBus.Sfx):0.00} (silenced {ArenaAudio.AnnouncerSilenced})");
        ArenaSettings.AnnouncerEnabled = false;
        Console.WriteLine($"  announcer disabled: Sfx {ArenaAudio.Gain(AudioBus.Sfx):0.00} (silenced {ArenaAudio.AnnouncerSilenced})");
        ArenaSettings.AnnouncerEnabled = true;

        Console.WriteLine("== floor");
        Console.WriteLine($"  x {ArenaBounds.MinX}..{ArenaBounds.MaxX}, z {ArenaBounds.MinZ}..{ArenaBounds.MaxZ}, size {ArenaBounds.SizeX} x {ArenaBounds.SizeZ}, centre {ArenaBounds.Center.ToString("F1")}, measured {ArenaBounds.Measured}, gen {ArenaBounds.Generation}");
        // Clamping limits only x and z, so this point becomes (50, 3, −25) and is not contained.
        var outside = new Vector3(100f, 3f, -40f);
        Console.WriteLine($"  {outside.ToString("F1")} contained {ArenaBounds.Contains(outside)}, clamped {ArenaBounds.Clamp(outside).ToString("F1")}");

        Console.WriteLine("== graphics: bloom x0.5, extra effects off, FXAA");
        // Each setter raises ArenaSettings.Changed, so the graphics are reapplied after each of
        // these three lines, not once at the end.
        ArenaSettings.BloomScale = 0.5f;
        ArenaSettings.ExtraEffects = false;
        ArenaSettings.Antialiasing = (int)ArenaGraphics.AaMode.Fxaa;
        // The profile getter clones the shared asset on first read. Writes seen here therefore
        // leave shared unchanged, as the printed shared values show.
        var runtime = UnityEngine.Object.FindAnyObjectByType<Volume>().profile;
        runtime.TryGet(out Bloom bloom);
        runtime.TryGet(out Vignette vignette);
        runtime.TryGet(out FilmGrain grain);
        runtime.TryGet(out ChromaticAberration aberration);
        shared.TryGet(out Bloom sharedBloom);
        shared.TryGet(out Vignette sharedVignette);
        Console.WriteLine($"  runtime bloom {bloom.intensity.value:0.00} (shared {sharedBloom.intensity.value:0.00}), vignette {vignette.intensity.value:0.00} (shared {sharedVignette.intensity.value:0.00}), grain {grain.intensity.value:0.00}, aberration {aberration.intensity.value:0.00}");
        Console.WriteLine($"  camera {cameraData.antialiasing}, label {ArenaGraphics.AaLabel(ArenaSettings.Antialiasing)}");

        Console.WriteLine("== colour drain 0.5");
        // Saturation moves from the authored 10 toward −85 by the amount: 10 + (−95 × 0.5) =
        // −37.5.
        ArenaGraphics.SetColourDrain(0.5f);
        runtime.TryGet(out ColorAdjustments colour);
        Console.WriteLine($"  saturation {colour.saturation.value:0.0}");

        Console.WriteLine("== shaders");
        // Shader.Find gives null for a name the build does not hold, hence the null guard when
        // printing.
        foreach (Shader s in new[] { ArenaShaders.Unlit, ArenaShaders.Lit, ArenaShaders.TronSurface, ArenaShaders.Dissolve,
            ArenaShaders.DamageState, ArenaShaders.ForceField, ArenaShaders.FogFullscreen })
        {
            Console.WriteLine("  " + (s != null ? s.name : "null"));
        }

        Console.WriteLine("== systems");
        ScoreKeeper first = ArenaSystems.Attach<ScoreKeeper>();
        ScoreKeeper second = ArenaSystems.Attach<ScoreKeeper>("Score");
        Console.WriteLine($"  attached twice: same instance {first == second}, lifecycles {ArenaSystems.LifecycleCount}");
        ArenaSystems.RaiseArenaUnloading();
        // Loading a scene destroys every object whose root was not kept by DontDestroyOnLoad, so
        // the floor is gone. The next Measure misses Arena/Ground and logs its warning, and `first
        // != null` shows whether ScoreKeeper's object survived.
        SceneManager.LoadScene("Bare");
        ArenaBounds.Measure();
        Console.WriteLine($"  scene {SceneManager.GetActiveScene().name}: x {ArenaBounds.MinX}..{ArenaBounds.MaxX}, z {ArenaBounds.MinZ}..{ArenaBounds.MaxZ}, measured {ArenaBounds.Measured}, system kept {first != null}");
        ArenaSystems.RaiseArenaLoaded();
    }
}
