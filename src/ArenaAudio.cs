using UnityEngine;

/// <summary>
/// The ONLY place a volume value is converted to a multiplier.
///
/// Every level is kept in <see cref="ArenaSettings"/> and multiplied HERE, so
/// <see cref="Gain"/> is the whole of the routing.
///
/// The curve: the slider value is clamped to 0..1 and squared, so the bottom
/// half of the track isn't dead. Mute is 0.
///
/// Ducking: landing a chain kill drops the Sfx bus for a moment, so the drop
/// reads against the field that was just cleared instead of over the top of it.
/// Music is exempt — it is the thing you want to still be there. The duck is
/// multiplied on top of the master and decays.
/// </summary>
public static class ArenaAudio
{
    /// <summary>
    /// Time before which <see cref="MatchAnnouncer"/> is talking, so the Sfx bus
    /// steps back under it.
    /// </summary>
    public static float VoiceUntil;

    /// <summary>
    /// Absolute unscaled time at which the kill duck ends; a pause or slow-motion does not stretch
    /// it.
    /// </summary>
    private static float duckUntil;
    /// <summary>
    /// Fraction removed at the start of the release; cleared to 0 once the duck expires, so the
    /// next pulse starts fresh.
    /// </summary>
    private static float duckDepth;

    /// <summary>
    /// The duck fades linearly over its last 0.35 s: with depth 0.35 and 0.175 s left, the factor
    /// is 1 - 0.35 * 0.5 = 0.825.
    /// </summary>
    private const float DuckRelease = 0.35f;

    /// <summary>The multiplier to put on an AudioSource RIGHT NOW.</summary>
    public static float Gain(AudioBus bus) => Gain(bus, true);

    /// <summary>
    /// For a source that must NOT be pushed back when the player lands a chain —
    /// pass duckable false.
    /// </summary>
    public static float Gain(AudioBus bus, bool duckable)
    {
        // Master mute wins over every bus and over the duck.
        if (ArenaSettings.MasterMuted)
        {
            return 0f;
        }

        float busLevel;
        switch (bus)
        {
            case AudioBus.Music:
                busLevel = ArenaSettings.MusicMuted ? 0f : ArenaSettings.MusicVolume;
                break;
            case AudioBus.Announcer:
                busLevel = ArenaSettings.AnnouncerMuted ? 0f : ArenaSettings.AnnouncerVolume;
                break;
            case AudioBus.Ui:
                busLevel = ArenaSettings.UiMuted ? 0f : ArenaSettings.UiVolume;
                break;
            // Any bus not listed, Sfx included, reads the Sfx level and mute.
            default:
                busLevel = ArenaSettings.SfxMuted ? 0f : ArenaSettings.SfxVolume;
                break;
        }

        // Both curves multiply: master 0.5 and bus 0.5 give 0.25 * 0.25 = 0.0625.
        float gain = Curve(ArenaSettings.MasterVolume) * Curve(busLevel);
        // Only the Sfx bus is ducked, and only when the caller allows it; Music, Announcer and Ui
        // never are.
        if (duckable && bus == AudioBus.Sfx)
        {
            gain *= DuckFactor();
        }
        return gain;
    }

    /// <summary>
    /// Dips the Sfx bus briefly — called when the player lands a kill, so the
    /// clearing reads. Never ducks Music.
    /// </summary>
    public static void DuckPulse(float depth = 0.35f, float seconds = 0.35f)
    {
        float until = Time.unscaledTime + seconds;
        // Overlapping pulses merge: the later end time and the deeper depth are kept, so a short
        // pulse never cuts a longer one short.
        if (until > duckUntil || depth > duckDepth)
        {
            // Depth only grows while a duck is live; a pulse after expiry starts from its own
            // depth.
            duckDepth = duckUntil > Time.unscaledTime ? Mathf.Max(duckDepth, depth) : depth;
            duckUntil = Mathf.Max(duckUntil, until);
        }
    }

    private static float DuckFactor()
    {
        float factor = 1f;
        float remaining = duckUntil - Time.unscaledTime;
        if (remaining > 0f)
        {
            // Full depth holds until the last DuckRelease seconds, then ramps back to 1.
            factor -= duckDepth * Mathf.Clamp01(remaining / DuckRelease);
        }
        else
        {
            // Cleared here too once the duck has expired.
            duckDepth = 0f;
        }

        // While an announcer line is playing, the ducked sources step back so the
        // line cuts through.
        if (!AnnouncerSilenced && VoiceUntil > Time.time)
        {
            // The voice duck caps the factor at 0.62 rather than multiplying, so it does not stack
            // with a deeper kill duck. Note VoiceUntil is compared with scaled Time.time, unlike
            // the kill duck.
            factor = Mathf.Min(factor, 0.62f);
        }
        return factor;
    }

    /// <summary>
    /// Squares the clamped value, so 1 → 1, 0.5 → 0.25 (−12 dB), 0.25 → 0.0625
    /// (−24 dB), and the floor is 0.
    /// </summary>
    private static float Curve(float v)
    {
        // Out-of-range settings are clamped, so a negative value gives 0, never a positive square.
        v = Mathf.Clamp01(v);
        return v * v;
    }

    /// <summary>The announcer is disabled or its bus is silent — nobody is reading lines.</summary>
    public static bool AnnouncerSilenced =>
        !ArenaSettings.AnnouncerEnabled || Gain(AudioBus.Announcer) <= 0f;
}
