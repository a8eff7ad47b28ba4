using UnityEngine;

/// <summary>
/// A mini-game scene controller: Init deals a level, Release clears it, Process runs once a frame.
/// </summary>
public abstract class BaseController : MonoBehaviour
{
    public abstract void Init();
    public abstract void Release();
    public abstract void Process();
}
