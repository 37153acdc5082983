/// <summary>
/// The mixer bus a sound plays on; <see cref="ArenaAudio.Gain(AudioBus)"/> routes each to its
/// level. Sfx comes first, so an unset bus is Sfx.
/// </summary>
public enum AudioBus
{
    Sfx,
    Music,
    Announcer,
    Ui
}
