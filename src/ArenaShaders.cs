/*
 * Hands gameplay code its runtime shaders, preferring references held by an ArenaShaderSet asset
 * and falling back to Shader.Find by name when the asset or that shader's slot is empty. The Set
 * property loads the asset lazily on first use and remembers the attempt, so a missing asset costs
 * one Resources.Load per session. Resolve warns once, then tries the primary name and, for Unlit,
 * a second name. ResetStatics clears all three statics so the next play session loads and warns
 * afresh.
 */
using UnityEngine;

/// <summary>
/// The one way a gameplay script gets a shader.
///
/// Resolves through <see cref="ArenaShaderSet"/> — a real asset in Resources —
/// and falls back to Shader.Find only when that asset is absent, so the Editor
/// still works.
/// </summary>
public static class ArenaShaders
{
    /// <summary>
    /// Resources.Load path with no folder part, so the asset must sit directly inside a Resources
    /// folder under this name.
    /// </summary>
    private const string AssetPath = "ArenaShaderSet";

    private static ArenaShaderSet set;
    private static bool tried;
    private static bool warned;

    /// <summary>Domain-reload hygiene; the asset is re-resolved on demand.</summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    private static void ResetStatics()
    {
        set = null;
        tried = false;
        warned = false;
    }

    private static ArenaShaderSet Set
    {
        get
        {
            if (!tried)
            {
                // Flagged before loading, so a failed load is cached as null and not retried until
                // ResetStatics.
                tried = true;
                set = Resources.Load<ArenaShaderSet>(AssetPath);
            }
            return set;
        }
    }

    public static Shader Unlit       => Resolve(Set != null ? Set.unlit : null,
                                                "Universal Render Pipeline/Unlit", "Unlit/Transparent");
    public static Shader Lit         => Resolve(Set != null ? Set.lit : null,
                                                "Universal Render Pipeline/Lit", null);
    public static Shader TronSurface => Resolve(Set != null ? Set.tronSurface : null, "Arena/TronSurface", null);
    public static Shader Dissolve    => Resolve(Set != null ? Set.dissolve : null, "Arena/Dissolve", null);
    public static Shader DamageState => Resolve(Set != null ? Set.damageState : null, "Arena/DamageState", null);
    public static Shader ForceField  => Resolve(Set != null ? Set.forceField : null, "Arena/ForceField", null);
    public static Shader FogFullscreen => Resolve(Set != null ? Set.fogFullscreen : null, "Arena/FogFullscreen", null);

    private static Shader Resolve(Shader fromAsset, string primary, string fallbackName)
    {
        if (fromAsset != null)
        {
            return fromAsset;
        }

        // Reached when the asset or just this shader's slot is empty; the warning appears once per
        // session, not once per shader.
        if (!warned)
        {
            warned = true;
            Debug.LogWarning("[ArenaShaders] No ArenaShaderSet in Resources — falling back to Shader.Find. "
                           + "Fine in the editor; in a PLAYER this means these shaders are unprotected from stripping "
                           + "and the runtime-built effects may not render. Regenerate via ARENA/Data/Rebuild Shader Set.");
        }

        Shader s = Shader.Find(primary);
        // Only Unlit passes a second name; every other property returns null when its primary name
        // is not found.
        if (s == null && fallbackName != null)
        {
            s = Shader.Find(fallbackName);
        }
        return s;
    }
}
