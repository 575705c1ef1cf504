using System;

/// <summary>
/// Resources path of a tutorial's data.
/// </summary>
[Serializable]
public class TutorialDataLoadPath
{
    public int tutorialIndex;
    public string loadPath;
}
