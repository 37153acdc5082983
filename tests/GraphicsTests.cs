/*
 * Checks that settings changes reach the scene through ArenaGraphics: bloom, extra effects and
 * colour drain go to the Volume's runtime profile, and antialiasing goes to the main camera's URP
 * data. The shared asset is left as authored throughout. It also covers Host.Start resetting
 * statics, single subscription to ArenaSettings.Changed, and Apply with no camera or volume
 * present.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class GraphicsTests
{
    /// <summary>
    /// Reads from profile, the runtime clone, rather than sharedProfile.
    /// </summary>
    private static T Runtime<T>() where T : VolumeComponent
    {
        Object.FindAnyObjectByType<Volume>().profile.TryGet(out T component);
        return component;
    }

    private static UniversalAdditionalCameraData CameraData => Camera.main.GetComponent<UniversalAdditionalCameraData>();

    [Fact]
    public void Start_resets_statics_first_and_boot_applies_after_the_scene_loads_subscribed_once()
    {
        Host.Start();
        ArenaBounds.Measure();
        // Generation 0 after a second Start, despite the Measure in between, shows that Start
        // resets ArenaBounds. The reflection read then expects exactly one Apply handler, so
        // repeated starts do not stack subscriptions.
        Host.Start();

        Assert.Equal(0, ArenaBounds.Generation);
        Assert.Equal(1, Host.Count("[Gfx] bound to a runtime clone of Shared"));
        var changed = (Delegate)typeof(ArenaSettings).GetField("Changed", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Assert.Single(changed.GetInvocationList(), d => d.Method.Name == "Apply");
    }

    [Fact]
    public void Settings_changes_apply_levels_to_the_runtime_clone_and_the_main_camera()
    {
        Host.Start();
        VolumeProfile shared = Object.FindAnyObjectByType<Volume>().sharedProfile;
        ArenaSettings.BloomScale = 0.5f;
        ArenaSettings.ExtraEffects = false;
        ArenaSettings.Antialiasing = (int)ArenaGraphics.AaMode.Fxaa;

        // 1.2 × 0.5 = 0.6 on the clone, while the shared asset stays at 1.2.
        Assert.Equal(0.6f, Runtime<Bloom>().intensity.value, 4);
        Assert.Equal(0f, Runtime<Vignette>().intensity.value);
        Assert.Equal(0f, Runtime<FilmGrain>().intensity.value);
        Assert.Equal(0f, Runtime<ChromaticAberration>().intensity.value);
        shared.TryGet(out Bloom sharedBloom);
        Assert.Equal(1.2f, sharedBloom.intensity.value);
        Assert.Equal(AntialiasingMode.FastApproximateAntialiasing, CameraData.antialiasing);
        ArenaSettings.Antialiasing = (int)ArenaGraphics.AaMode.Off;
        Assert.Equal(AntialiasingMode.None, CameraData.antialiasing);
        Assert.Equal(new[] { "OFF", "FXAA", "SMAA" }, new[] { 0, 1, 2 }.Select(ArenaGraphics.AaLabel));
    }

    [Fact]
    public void Bloom_never_compounds_extra_effects_return_and_an_unknown_aa_mode_is_smaa_high()
    {
        Host.Start();
        // Scale 2 set twice gives 1.2 × 2 = 2.4, not 4.8, because the scale applies to the
        // authored value rather than the current one.
        ArenaSettings.BloomScale = 2f;
        ArenaSettings.BloomScale = 2f;
        Assert.Equal(2.4f, Runtime<Bloom>().intensity.value, 4);

        ArenaSettings.ExtraEffects = false;
        ArenaSettings.ExtraEffects = true;
        Assert.Equal(0.3f, Runtime<Vignette>().intensity.value, 4);
        Assert.Equal(0.2f, Runtime<FilmGrain>().intensity.value, 4);
        Assert.Equal(0.1f, Runtime<ChromaticAberration>().intensity.value, 4);

        CameraData.antialiasingQuality = AntialiasingQuality.Low;
        // 7 is not a defined mode. It falls back to SMAA and forces quality back to High,
        // overriding the Low set just before.
        ArenaSettings.Antialiasing = 7;
        Assert.Equal(AntialiasingMode.SubpixelMorphologicalAntiAliasing, CameraData.antialiasing);
        Assert.Equal(AntialiasingQuality.High, CameraData.antialiasingQuality);
        Assert.Equal("SMAA", ArenaGraphics.AaLabel(7));
    }

    [Fact]
    public void Apply_without_camera_or_volume_does_nothing_and_a_new_scene_volume_is_bound()
    {
        Host.Start(() => Host.AddVolume());
        ArenaSettings.BloomScale = 0.5f;
        Assert.Equal(0.6f, Runtime<Bloom>().intensity.value, 4);

        // The bare scene has no camera or volume, so Apply and SetColourDrain must return quietly.
        // A volume added afterwards picks up the next change.
        SceneManager.LoadScene("Bare");
        ArenaGraphics.Apply();
        ArenaGraphics.SetColourDrain(1f);
        Host.AddVolume();
        ArenaSettings.BloomScale = 2f;
        Assert.Equal(2.4f, Runtime<Bloom>().intensity.value, 4);
    }

    [Fact]
    public void Colour_drain_lerps_saturation_to_minus_85_by_the_clamped_amount()
    {
        Host.Start();
        ArenaGraphics.SetColourDrain(0.5f);
        // 10 + (−85 − 10) × 0.5 = −37.5. An amount of 2 clamps to 1, giving −85, and −1 clamps to
        // 0, giving the authored 10.
        Assert.Equal(-37.5f, Runtime<ColorAdjustments>().saturation.value, 4);
        ArenaGraphics.SetColourDrain(2f);
        Assert.Equal(-85f, Runtime<ColorAdjustments>().saturation.value, 4);
        ArenaGraphics.SetColourDrain(-1f);
        Assert.Equal(10f, Runtime<ColorAdjustments>().saturation.value, 4);
    }
}
