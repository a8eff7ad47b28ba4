using System.Collections;

namespace Assets.scripts.All
{
    /// <summary>
    /// A puzzle scene controller: ScenInit builds the puzzle, ButtonToPos moves the photo button
    /// into its corner.
    /// </summary>
    public interface IInit
    {
        void ScenInit();
        IEnumerator ButtonToPos();
    }
}
