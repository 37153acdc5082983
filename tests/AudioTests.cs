/*
 * Checks the bus gain ArenaAudio derives from ArenaSettings: clamped, squared slider values
 * multiplied by master, mutes, a kill-duck pulse timed on unscaled time, and an announcer cap
 * timed on game time. Each test first calls Host.Start and then expects Sfx at 1 with no duck or
 * voice active, so it relies on that call to begin from default statics.
 */
using UnityEngine;
using Xunit;

public class AudioTests
{
    [Fact]
    public void Gain_multiplies_master_and_bus_curves_and_an_unlisted_bus_reads_sfx()
    {
        Host.Start();
        ArenaSettings.MasterVolume = 0.5f;
        ArenaSettings.SfxVolume = 0.5f;
        ArenaSettings.MusicVolume = 0.8f;

        // 0.5² × 0.5² = 0.0625 for Sfx, and 0.5² × 0.8² = 0.16 for Music. The cast value matches
        // no member yet is expected to read like Sfx.
        Assert.Equal(0.0625f, ArenaAudio.Gain(AudioBus.Sfx), 5);
        Assert.Equal(0.16f, ArenaAudio.Gain(AudioBus.Music, false), 5);
        Assert.Equal(0.0625f, ArenaAudio.Gain((AudioBus)9), 5);
    }

    [Fact]
    public void Curve_clamps_master_mute_wins_and_each_bus_mute_gives_zero()
    {
        Host.Start();
        // −0.5 clamps to 0 and 1.5 clamps to 1, so the squared curve gives 0 and 1.
        ArenaSettings.SfxVolume = -0.5f;
        ArenaSettings.MusicVolume = 1.5f;
        Assert.Equal(0f, ArenaAudio.Gain(AudioBus.Sfx));
        Assert.Equal(1f, ArenaAudio.Gain(AudioBus.Music));

        ArenaSettings.MusicMuted = ArenaSettings.AnnouncerMuted = ArenaSettings.UiMuted = true;
        Assert.Equal(0f, ArenaAudio.Gain(AudioBus.Music));
        Assert.Equal(0f, ArenaAudio.Gain(AudioBus.Announcer));
        Assert.Equal(0f, ArenaAudio.Gain(AudioBus.Ui));
        ArenaSettings.SfxVolume = 1f;
        ArenaSettings.SfxMuted = true;
        Assert.Equal(0f, ArenaAudio.Gain(AudioBus.Sfx));

        ArenaSettings.SfxMuted = false;
        ArenaAudio.DuckPulse(0.5f, 1f);
        // Master mute yields 0 even while a duck is active.
        ArenaSettings.MasterMuted = true;
        Assert.Equal(0f, ArenaAudio.Gain(AudioBus.Sfx));
    }

    [Fact]
    public void Kill_duck_holds_then_releases_and_merges_to_the_later_end_and_deeper_depth()
    {
        Host.Start();
        // Depth 0.35 gives 1 − 0.35 = 0.65, held for half of 0.7 s. At 0.525 s the release is half
        // done: 0.65 + 0.35 × 0.5 = 0.825.
        ArenaAudio.DuckPulse(0.35f, 0.7f);
        Assert.Equal(0.65f, ArenaAudio.Gain(AudioBus.Sfx), 4);
        Player.Advance(0.35f);
        Assert.Equal(0.65f, ArenaAudio.Gain(AudioBus.Sfx), 4);
        Player.Advance(0.175f);
        Assert.Equal(0.825f, ArenaAudio.Gain(AudioBus.Sfx), 4);

        Player.Advance(1f);
        // The two pulses merge to the deeper depth 0.5 and the later end of 2 s. One second in is
        // still the hold half, so Sfx reads 0.5.
        ArenaAudio.DuckPulse(0.2f, 2f);
        ArenaAudio.DuckPulse(0.5f, 0.1f);
        Player.Advance(1f);
        Assert.Equal(0.5f, ArenaAudio.Gain(AudioBus.Sfx), 4);
    }

    [Fact]
    public void Kill_duck_runs_on_unscaled_time_clears_after_expiry_and_spares_other_buses()
    {
        Host.Start();
        // With timeScale 0, game time stands still, yet Advance moves unscaled time, so the duck
        // still expires after 1 s.
        Time.timeScale = 0f;
        ArenaAudio.DuckPulse(0.5f, 1f);
        Assert.Equal(1f, ArenaAudio.Gain(AudioBus.Sfx, false));
        Assert.Equal(1f, ArenaAudio.Gain(AudioBus.Music));
        Assert.Equal(1f, ArenaAudio.Gain(AudioBus.Announcer));
        Assert.Equal(1f, ArenaAudio.Gain(AudioBus.Ui));
        Player.Advance(1f);
        Assert.Equal(1f, ArenaAudio.Gain(AudioBus.Sfx));

        ArenaAudio.DuckPulse(0.1f, 1f);
        Assert.Equal(0.9f, ArenaAudio.Gain(AudioBus.Sfx), 4);

        // Expired with no Gain read in between: the next pulse still starts fresh.
        Player.Advance(1f);
        ArenaAudio.DuckPulse(0.05f, 1f);
        Assert.Equal(0.95f, ArenaAudio.Gain(AudioBus.Sfx), 4);
    }

    [Fact]
    public void Announcer_line_caps_sfx_at_062_while_voice_until_is_ahead_of_game_time()
    {
        Host.Start();
        ArenaAudio.VoiceUntil = Time.time + 1f;
        Assert.Equal(0.62f, ArenaAudio.Gain(AudioBus.Sfx), 4);
        Assert.Equal(1f, ArenaAudio.Gain(AudioBus.Sfx, false));
        Player.Advance(1f);
        Assert.Equal(1f, ArenaAudio.Gain(AudioBus.Sfx));
    }

    [Fact]
    public void Voice_duck_caps_rather_than_stacks_follows_scaled_time_and_skips_a_silenced_announcer()
    {
        Host.Start();
        ArenaAudio.VoiceUntil = Time.time + 1f;
        // The voice cap and the duck are not multiplied: Sfx reads min(0.5, 0.62) = 0.5. After 5 s
        // with timeScale 0, the duck has expired on unscaled time, but VoiceUntil is still ahead
        // of frozen game time, leaving 0.62.
        ArenaAudio.DuckPulse(0.5f, 1f);
        Assert.Equal(0.5f, ArenaAudio.Gain(AudioBus.Sfx), 4);
        Time.timeScale = 0f;
        Player.Advance(5f);
        Assert.Equal(0.62f, ArenaAudio.Gain(AudioBus.Sfx), 4);

        // Both a disabled announcer and a zero announcer volume lift the cap.
        ArenaSettings.AnnouncerEnabled = false;
        Assert.True(ArenaAudio.AnnouncerSilenced);
        Assert.Equal(1f, ArenaAudio.Gain(AudioBus.Sfx));
        ArenaSettings.AnnouncerEnabled = true;
        ArenaSettings.AnnouncerVolume = 0f;
        Assert.Equal(1f, ArenaAudio.Gain(AudioBus.Sfx));
    }
}
