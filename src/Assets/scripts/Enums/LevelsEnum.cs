namespace Assets.scripts.Enums
{
    /// <summary>
    /// The level sets of the puzzle map. The names are part of the saved keys ("Companu" + name),
    /// so they must not be renamed.
    /// </summary>
    public enum LevelsEnum
    {
        Phone,
        Proff,
        Shop,
        Supermarket,
        Basket,
        Bicycle,
        Car,
        Scales,
        Garden,
        Orchestra,
    }
}
