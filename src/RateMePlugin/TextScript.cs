using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace RateMePlugin {
    /// <summary>
    /// For scipting on the Rate Me! layout.
    /// This controls the texts of the plugin.
    /// This script require an <see cref="Text"/>, this will be automatically added when the script is attach to a GameObject.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class TextScript : MonoBehaviour {
        /// <summary>
        /// RequireComponent guarantees a Text component exists on the same GameObject.
        /// </summary>
        private Text txt;

        public void Awake() {
           
        }

        /// <summary>
        /// Overrides the event handler for the 'enable' event.
        /// </summary>
        public void OnEnable() {
           
        }

    }
}
