using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The authored footprint of the floor — one place that knows the arena's actual
/// area.
///
/// Measured from the bounds of the scene's own floor renderer and cached, so ANY
/// system can call <see cref="EnsureMeasured"/> and get the map's numbers, with no
/// dependency on construction order between the systems that read them.
///
/// <see cref="Generation"/> increments on every measurement, so a cached value
/// elsewhere can tell it has been handed new numbers and rebuild.
/// </summary>
public static class ArenaBounds
{
    /// <summary>The floor every gameplay system measures against, whatever the map.</summary>
    public const string GroundPath = "Arena/Ground";

    // SampleScene's footprint: world -54..70 on X and -50..62 on Z.
    // The fallback spans 124 m on X and 112 m on Z, centred at (8, 0, 6).
    // These constants are kept only as the fallback for a scene with no floor
    // renderer at Arena/Ground; a warning is logged once per arena so a missing
    // floor cannot masquerade as a match on the right map.
    private const float FallbackMinX = -54f;
    private const float FallbackMaxX = 70f;
    private const float FallbackMinZ = -50f;
    private const float FallbackMaxZ = 62f;

    private static float minX = FallbackMinX;
    private static float maxX = FallbackMaxX;
    private static float minZ = FallbackMinZ;
    private static float maxZ = FallbackMaxZ;
    /// <summary>
    /// Limits the missing-floor warning to once until a real floor is measured again.
    /// </summary>
    private static bool warnedThisArena;

    // Each getter measures the floor if no arena has been measured yet this load, at most once per
    // generation; after any Measure call they only read the cache.
    public static float MinX { get { EnsureMeasured(); return minX; } }
    public static float MaxX { get { EnsureMeasured(); return maxX; } }
    public static float MinZ { get { EnsureMeasured(); return minZ; } }
    public static float MaxZ { get { EnsureMeasured(); return maxZ; } }

    public static float SizeX => MaxX - MinX;
    public static float SizeZ => MaxZ - MinZ;

    /// <summary>World-space centre of the authored floor, y = 0.</summary>
    public static Vector3 Center => new Vector3((MinX + MaxX) * 0.5f, 0f, (MinZ + MaxZ) * 0.5f);

    /// <summary>False while the numbers are the fallback rather than a measured floor.</summary>
    public static bool Measured { get; private set; }

    /// <summary>
    /// Starts at 0, which EnsureMeasured treats as "never measured"; the fallback path also
    /// increments it so a missing floor is not re-searched on every read.
    /// </summary>
    public static int Generation { get; private set; }

    /// <summary>
    /// Domain-reload hygiene. The footprint is scene DATA that Measure() re-derives,
    /// so defaults are correct between play sessions.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    private static void ResetStatics()
    {
        minX = FallbackMinX;
        maxX = FallbackMaxX;
        minZ = FallbackMinZ;
        maxZ = FallbackMaxZ;
        Measured = false;
        Generation = 0;
        warnedThisArena = false;
    }

    /// <summary>
    /// Reads the authored floor's renderer bounds and caches them. Safe to call any
    /// number of times — each call re-measures, and a degenerate floor keeps the
    /// previous footprint.
    /// </summary>
    public static void Measure()
    {
        // GameObject.Find only sees active objects, so an inactive floor counts as missing.
        GameObject ground = GameObject.Find(GroundPath);
        Renderer renderer = ground != null ? ground.GetComponent<Renderer>() : null;

        if (renderer == null)
        {
            // SampleScene's footprint, for bare test scenes.
            // Say so, because on a real map this means the floor is missing or
            // misnamed — and then every value downstream is wrong in a way that
            // surfaces as "the fog is in the wrong place", which is not debuggable.
            minX = FallbackMinX;
            maxX = FallbackMaxX;
            minZ = FallbackMinZ;
            maxZ = FallbackMaxZ;
            Measured = false;
            // Counted as a measurement so caches rebuild onto the fallback and EnsureMeasured
            // stops retrying.
            Generation++;

            if (!warnedThisArena)
            {
                warnedThisArena = true;
                Debug.LogWarning("[ArenaBounds] no '" + GroundPath + "' renderer in scene '"
                    + SceneManager.GetActiveScene().name + "' — falling back to SampleScene's footprint. "
                    + "Fine for a bare test scene; on a real map it means the floor is missing or misnamed, "
                    + "and the fog, territory tint, Recognizer route and spectator clamp will all be wrong.");
            }
            return;
        }

        // Renderer bounds are world-space and axis-aligned, so a rotated floor yields its
        // enclosing box, not its true outline.
        Bounds b = renderer.bounds;
        // A degenerate bound would put every measured system on a point. Keep the
        // last good measurement instead.
        if (b.size.x < 1f || b.size.z < 1f)
        {
            Debug.LogError("[ArenaBounds] '" + GroundPath + "' in scene '" + SceneManager.GetActiveScene().name
                + "' measures " + b.size.ToString("F2") + ", which is not a floor. Keeping the previous footprint.");
            return;
        }

        minX = b.min.x;
        maxX = b.max.x;
        minZ = b.min.z;
        maxZ = b.max.z;
        Measured = true;
        Generation++;
        // A good floor re-arms the warning for a later scene that lacks one.
        warnedThisArena = false;

        // One line per measurement: the first place to look when "the fog is in the
        // wrong place" or "the recovery walked off the map".
        Debug.Log("[ArenaBounds] scene '" + SceneManager.GetActiveScene().name
            + "' measures x " + minX.ToString("F1") + ".." + maxX.ToString("F1")
            + ", z " + minZ.ToString("F1") + ".." + maxZ.ToString("F1")
            + "  (" + (maxX - minX).ToString("F1") + " x " + (maxZ - minZ).ToString("F1")
            + " m, gen " + Generation + ")");
    }

    /// <summary>Guarantees at least one measurement without re-reading the scene on every call.</summary>
    public static void EnsureMeasured()
    {
        // Only the first access measures; a new scene needs an explicit Measure call to pick up
        // its floor.
        if (Generation == 0)
        {
            Measure();
        }
    }

    /// <summary>Clamp an arbitrary point to the playable floor, keeping its height.</summary>
    public static Vector3 Clamp(Vector3 p)
    {
        EnsureMeasured();
        // Height is left alone; only X and Z are limited.
        p.x = Mathf.Clamp(p.x, MinX, MaxX);
        p.z = Mathf.Clamp(p.z, MinZ, MaxZ);
        return p;
    }

    /// <summary>True when a world point is on the authored floor.</summary>
    public static bool Contains(Vector3 p)
    {
        EnsureMeasured();
        // Edges are inclusive, matching Clamp, so a clamped point always counts as contained.
        return p.x >= MinX && p.x <= MaxX && p.z >= MinZ && p.z <= MaxZ;
    }
}
