/// <summary>
/// The options the menu sets and the runtime reads: volumes, mutes and graphics levels.
///
/// Every setter stores the value and raises <see cref="Changed"/>, to which
/// <see cref="ArenaGraphics"/> subscribes its Apply. Plain statics in memory.
/// </summary>
public static class ArenaSettings
{
    /// <summary>Raised after any setting is set.</summary>
    public static event System.Action Changed;

    private static float masterVolume = 1f;
    private static float musicVolume = 1f;
    private static float sfxVolume = 1f;
    private static float announcerVolume = 1f;
    private static float uiVolume = 1f;
    private static float bloomScale = 1f;
    private static bool masterMuted;
    private static bool musicMuted;
    private static bool sfxMuted;
    private static bool announcerMuted;
    private static bool uiMuted;
    private static bool announcerEnabled = true;
    private static bool extraEffects = true;
    private static int antialiasing = (int)ArenaGraphics.AaMode.Smaa;

    /// <summary>Slider values, 0..1; <see cref="ArenaAudio"/> clamps and squares them.</summary>
    public static float MasterVolume { get => masterVolume; set => Set(ref masterVolume, value); }
    public static float MusicVolume { get => musicVolume; set => Set(ref musicVolume, value); }
    public static float SfxVolume { get => sfxVolume; set => Set(ref sfxVolume, value); }
    public static float AnnouncerVolume { get => announcerVolume; set => Set(ref announcerVolume, value); }
    public static float UiVolume { get => uiVolume; set => Set(ref uiVolume, value); }

    /// <summary>Multiplier on the authored bloom intensity.</summary>
    public static float BloomScale { get => bloomScale; set => Set(ref bloomScale, value); }

    public static bool MasterMuted { get => masterMuted; set => Set(ref masterMuted, value); }
    public static bool MusicMuted { get => musicMuted; set => Set(ref musicMuted, value); }
    public static bool SfxMuted { get => sfxMuted; set => Set(ref sfxMuted, value); }
    public static bool AnnouncerMuted { get => announcerMuted; set => Set(ref announcerMuted, value); }
    public static bool UiMuted { get => uiMuted; set => Set(ref uiMuted, value); }
    public static bool AnnouncerEnabled { get => announcerEnabled; set => Set(ref announcerEnabled, value); }

    /// <summary>Vignette, film grain and chromatic aberration at their authored values, or off.</summary>
    public static bool ExtraEffects { get => extraEffects; set => Set(ref extraEffects, value); }

    /// <summary>The stored <see cref="ArenaGraphics.AaMode"/>.</summary>
    public static int Antialiasing { get => antialiasing; set => Set(ref antialiasing, value); }

    private static void Set<T>(ref T field, T value)
    {
        field = value;
        Changed?.Invoke();
    }
}
