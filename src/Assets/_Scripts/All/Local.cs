namespace Assets._Scripts.All
{
    /// <summary>
    /// Interface language. Localization saves it by name, none meaning no choice yet.
    /// </summary>
    public enum Local
    {
        none,
        RUS,
        ENG,
    }
}
