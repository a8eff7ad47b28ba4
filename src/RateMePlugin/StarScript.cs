using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace RateMePlugin {
    /// <summary>
    /// For scipting on the Rate Me! layout.
    /// This controls the star images players clikcs on to rate the app.
    /// This script require an <see cref="Image"/>, this will be automatically added when the script is attach to a GameObject.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class StarScript : MonoBehaviour, IPointerDownHandler {
        public delegate void Callback(bool positive, float x);
        /// <summary>
        /// Listening to mouse or touch clicks.
        /// </summary>
        public static event Callback OnStarClicked;
        /// <summary>
        /// Check if the star is positive
        /// </summary>
        public bool positive;
        private Image img;

        public void Awake() {
            img = GetComponent<Image>();
        }

        /// <summary>
        /// Overrides the event handler for the 'disable' event.
        /// </summary>
        public void OnDisable() {
            OnStarClicked -= CheckIfActive;
        }
        
        /// <summary>
        /// Overrides the event handler for the 'enable' event.
        /// </summary>
        public void OnEnable() {
            // Each time the layout is shown, the star starts dimmed. Subscribing here and
            // unsubscribing in OnDisable means hidden stars ignore clicks.
            SetActive(false);
            OnStarClicked += CheckIfActive;
        }

        /// <summary>
        /// Every enabled star gets every click. Stars at or left of the clicked star's x light up,
        /// so clicking the third star lights the first three.
        /// </summary>
        private void CheckIfActive(bool positive, float x) {
            SetActive(x >= transform.position.x);
        }

        private void SetActive(bool active) {
            Color opacity = img.color;
            // Only alpha changes: fully opaque when lit, 100/255 (about 0.39) when dimmed.
            opacity.a = active ? 1f : 100f / 255f;
            img.color = opacity;
        }

        public void OnPointerDown(PointerEventData eventData) {
            // The event is null while no star is enabled.
            if(OnStarClicked != null)
                OnStarClicked(positive, transform.position.x);
        }

    }
}
