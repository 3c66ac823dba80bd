/// <summary>
/// Sounds by name; each name is also the clip's file name under Resources/Audio.
/// </summary>
public enum Audio
{
    None = 0,
    FX_UIHit,
    FX_Hit,
    BGM_Main,
    BGM_Play01,
}
