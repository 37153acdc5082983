using UnityEngine;

/// <summary>
/// The shaders that EXIST AT RUNTIME, held by a real asset in Resources.
///
/// Building with a shader's name does NOT keep it: player builds strip a shader
/// nothing references. This asset is the reference that keeps them alive.
///
/// If it is missing, the call sites in <see cref="ArenaShaders"/> fall back to
/// Shader.Find and the Editor keeps working — the build, not the Editor, is the
/// thing that has to be correct.
/// </summary>
public class ArenaShaderSet : ScriptableObject
{
    /// <summary>
    /// Each field must hold a reference in this asset for the shader to be kept in a build; the
    /// tooltip names the expected shader.
    /// </summary>
    [Tooltip("Universal Render Pipeline/Unlit — shell cores, chain arcs, detonation rings, hazard zones, "
           + "fog shroud, territory tint, chevrons.")]
    public Shader unlit;

    [Tooltip("Universal Render Pipeline/Lit — the Vanguard shield panel.")]
    public Shader lit;

    [Tooltip("Arena/TronSurface — the base look: dark body, HDR emissive trim, team tintable. Walls, bots and props.")]
    public Shader tronSurface;

    [Tooltip("Arena/Dissolve — the derez. Noise dissolve with a hot emissive edge, driven by a single _Dissolve 0->1 property.")]
    public Shader dissolve;

    [Tooltip("Arena/DamageState — destructible surfaces. _Damage 0->1 plus a _Tier so an INDESTRUCTIBLE surface reads as visibly different.")]
    public Shader damageState;

    [Tooltip("Arena/ForceField — Vanguard shield, shield walls, spawn dome. Additive, fresnel rim, scrolling lattice, hit flash.")]
    public Shader forceField;

    [Tooltip("Arena/FogFullscreen — the fullscreen pass for URP's FullScreenPassRendererFeature, "
           + "so walls and props are darkened by the shroud and not just the ground.")]
    public Shader fogFullscreen;
}
