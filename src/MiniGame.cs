using UnityEngine;

/// <summary>
/// Marks a menu button as the entry of one mini-game.
/// </summary>
public class MiniGame : MonoBehaviour
{
    public int MiniGameNumber;
}
