using UnityEngine;

/// <summary>
/// Moves between the layout screens and hands them the touches. The three existing mini-games
/// have their own scene names; every other screen loads the scene named like it.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum Scenes
    {
        Menu,
        Levels,
        Galery,
        Contours,
        Carte,
        Cleaning,
        Mosaic,
        Coloring,
        Association,
        ColorMixing,
    }

    public static GameManager Instance;
    public bool RadioShowBanner = true;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The layout's buttons get their touches through the input manager, once a frame.
    /// </summary>
    void Update()
    {
        InputManager.Instance.Process();
    }

    public void LayoutTransition(Scenes scene)
    {
        switch (scene)
        {
            case Scenes.Contours:
                Application.LoadLevel("point");
                break;
            case Scenes.Carte:
                Application.LoadLevel("paru");
                break;
            case Scenes.Cleaning:
                Application.LoadLevel("stiralka");
                break;
            default:
                Application.LoadLevel(scene.ToString());
                break;
        }
    }
}
