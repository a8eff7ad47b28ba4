/*
 * Holds only an inspector-assigned GameNames reference and has no behaviour of its own.
 */
using UnityEngine;
using Assets.scripts;
using Assets.scripts.All;
using Assets.scripts.MainMenu.Map;

namespace Assets.scripts.MainMenu.Map
{
    internal class ChooseGame : MonoBehaviour
    {
        public GameNames Names;
    }
}
