/*
 * Toggles its own GameObject's active state on request, through public methods for other
 * components.
 */
using UnityEngine;

namespace Assets.scripts
{
    public class RotareAnim : MonoBehaviour
    {

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
