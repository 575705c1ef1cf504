/// <summary>
/// Loading screen transitions; FADE_IMAGE is the name callers use for FadeInFadeOut.
/// </summary>
public enum LoadingTransitionType
{
    FadeInFadeOut = 0,
    FADE_IMAGE = FadeInFadeOut
}
