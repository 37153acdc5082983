using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>
/// The post-processing levels the options menu controls.
///
/// This is not a flag flip on the existing Volume: the bloom intensity is the
/// authored value times the scale, the cosmetic effects are the authored value
/// or nothing, and the rest of the profile is never touched.
///
/// ANTIALIASING is set on the MAIN CAMERA's UniversalAdditionalCameraData:
/// Off, FXAA or SMAA.
/// </summary>
public static class ArenaGraphics
{
    /// <summary>
    /// Numeric order matters: settings store the int and cast to this enum, and unknown values fall
    /// to SMAA.
    /// </summary>
    public enum AaMode { Off, Fxaa, Smaa }

    private static Volume volume;
    private static Bloom bloom;
    private static Vignette vignette;
    private static FilmGrain grain;
    private static ChromaticAberration aberration;
    private static ColorAdjustments color;
    /// <summary>
    /// Authored values are captured once at bind, so scaling always starts from the profile's own
    /// value and never compounds.
    /// </summary>
    private static float authoredBloom;
    private static float authoredVignette;
    private static float authoredGrain;
    private static float authoredAberration;
    private static float authoredSaturation;
    private static bool bound;

    /// <summary>Saturation at full colour drain.</summary>
    private const float DrainedSaturation = -85f;

    [RuntimeInitializeOnLoadMethod]
    private static void Boot()
    {
        // Unsubscribe first so repeated boots never double the handler.
        ArenaSettings.Changed -= Apply;
        ArenaSettings.Changed += Apply;
        // May run before any Volume exists; Bind then fails quietly and a later Apply retries.
        Apply();
    }

    /// <summary>Domain-reload hygiene; the volume is re-bound on demand.</summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    private static void ResetStatics()
    {
        bound = false;
        volume = null;
        bloom = null;
        vignette = null;
        grain = null;
        aberration = null;
        color = null;
    }

    private static bool Bind()
    {
        // The Unity null check catches a Volume destroyed with its scene, forcing a rebind to the
        // new scene's Volume.
        if (bound && volume != null)
        {
            return true;
        }

        // Includes inactive objects, and takes whichever Volume is found first if a scene has
        // several.
        volume = Object.FindAnyObjectByType<Volume>(FindObjectsInactive.Include);
        if (volume == null || volume.sharedProfile == null)
        {
            return false;
        }

        // profile is the per-Volume CLONE, so Apply() never rewrites the shared
        // asset — which would otherwise stick after exit and make the intensity
        // multiplication compound on the next enter.
        var p = volume.profile;
        // Missing overrides stay null and are skipped in Apply.
        p.TryGet(out bloom);
        p.TryGet(out vignette);
        p.TryGet(out grain);
        p.TryGet(out aberration);
        p.TryGet(out color);
        authoredBloom = bloom != null ? bloom.intensity.value : 0f;
        authoredVignette = vignette != null ? vignette.intensity.value : 0f;
        authoredGrain = grain != null ? grain.intensity.value : 0f;
        authoredAberration = aberration != null ? aberration.intensity.value : 0f;
        authoredSaturation = color != null ? color.saturation.value : 0f;
        bound = true;
        Debug.Log("[Gfx] bound to a runtime clone of " + volume.sharedProfile.name
                  + " (authored bloom " + authoredBloom.ToString("0.00") + ")");
        return true;
    }

    /// <summary>Reapply every post-processing level. Call on settings change and on scene load.</summary>
    public static void Apply()
    {
        if (!Bind())
        {
            return;
        }

        // Bloom scale is a multiplier on the authored base.
        float scale = ArenaSettings.BloomScale;
        if (bloom != null)
        {
            bloom.intensity.value = authoredBloom * scale;
        }

        // The cosmetic trio are dropped wholesale without Extra effects, not just
        // thinned out.
        if (vignette != null)
        {
            // Multiplying by 0 or 1 keeps the authored value recoverable when the option returns.
            vignette.intensity.value = authoredVignette * (ArenaSettings.ExtraEffects ? 1f : 0f);
        }
        if (grain != null)
        {
            grain.intensity.value = authoredGrain * (ArenaSettings.ExtraEffects ? 1f : 0f);
        }
        if (aberration != null)
        {
            aberration.intensity.value = authoredAberration * (ArenaSettings.ExtraEffects ? 1f : 0f);
        }

        // Camera is applied even when the profile has none of the effects.
        ApplyCamera();
    }

    /// <summary>
    /// Antialiasing lives on the MAIN CAMERA's UniversalAdditionalCameraData, so
    /// this resolves Camera.main and not just any camera in the scene.
    /// </summary>
    private static void ApplyCamera()
    {
        Camera main = Camera.main;
        if (main == null)
        {
            return;
        }

        var data = main.GetComponent<UniversalAdditionalCameraData>();
        if (data == null)
        {
            return;
        }

        // Any value outside Off and Fxaa selects SMAA at High quality.
        switch ((AaMode)ArenaSettings.Antialiasing)
        {
            case AaMode.Off:
                data.antialiasing = AntialiasingMode.None;
                break;
            case AaMode.Fxaa:
                data.antialiasing = AntialiasingMode.FastApproximateAntialiasing;
                break;
            default:
                data.antialiasing = AntialiasingMode.SubpixelMorphologicalAntiAliasing;
                data.antialiasingQuality = AntialiasingQuality.High;
                break;
        }
    }

    /// <summary>
    /// 0..1 colour drain: 0 is the authored world, 1 is nearly greyscale.
    /// </summary>
    public static void SetColourDrain(float amount01)
    {
        // Saturation is not restored by Apply; only this call changes it.
        if (!Bind() || color == null)
        {
            return;
        }
        // 0.5 gives halfway between the authored saturation and -85.
        color.saturation.value = Mathf.Lerp(authoredSaturation, DrainedSaturation,
            Mathf.Clamp01(amount01));
    }

    /// <summary>
    /// Labels follow the same fallthrough as ApplyCamera, so an unknown mode reads SMAA.
    /// </summary>
    public static string AaLabel(int mode)
    {
        switch ((AaMode)mode)
        {
            case AaMode.Off: return "OFF";
            case AaMode.Fxaa: return "FXAA";
            default: return "SMAA";
        }
    }
}
