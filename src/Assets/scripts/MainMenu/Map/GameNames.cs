/// <summary>
/// The puzzle game types a map item or the random game can open.
/// </summary>
public enum GameNames
{
    Fifteen,
    Combined,
    Exchange,
    HexCombined,
    HexExchange,
    HexTurns,
    Turn,
    TwoPhotosChange,
}
