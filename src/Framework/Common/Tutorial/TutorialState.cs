namespace Framework.Common.Tutorial
{
    /// <summary>
    /// Tutorial progress milestones; TutorialProgress below END_CHEST means the chest tutorial is running.
    /// </summary>
    public enum TutorialState
    {
        END_CHEST = 2
    }
}
