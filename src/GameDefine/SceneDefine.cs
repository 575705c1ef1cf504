namespace GameDefine
{
    /// <summary>
    /// Scene names.
    /// </summary>
    public static class SceneDefine
    {
        public const string Battle = "10_BattleScreen";
    }
}
