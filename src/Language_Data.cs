/// <summary>
/// Indexes of the localisation tables; eTableIndex values are passed as the int whichData.
/// </summary>
public class Language_Data
{
    public static class eTableIndex
    {
        public const int NAMES = 0;
    }
}
