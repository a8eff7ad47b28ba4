using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RateMePlugin {
    /// <summary>
    /// Lives on a persistent object made by the boot scene. Games ask ShowDialogue before leaving;
    /// while the player has not rated, they set nextScene and load RateMeScene. There a star click
    /// records the rating, a positive one opens the store page, and nextScene is loaded.
    /// </summary>
    public class RateMeModule : MonoBehaviour {
        private const string RatedKey = "RateMeRated";

        public static RateMeModule Instance;
        public static event Action<bool> OnDialogueShown;

        public string nextScene;
        /// <summary>
        /// The store page that a positive star opens, set on the boot scene's object (a
        /// placeholder page in this build).
        /// </summary>
        public string storeUrl;

        void Awake() {
            if (Instance != null && Instance != this) {
                Destroy(gameObject);
                return;
            }
            Instance = this;
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        void OnDestroy() {
            if (Instance != this) return;
            SceneManager.sceneLoaded -= OnSceneLoaded;
            StarScript.OnStarClicked -= OnStarClicked;
        }

        /// <summary>
        /// True while the player has not rated yet.
        /// </summary>
        public bool ShowDialogue() {
            return ShowDialogue(true, false);
        }

        /// <summary>
        /// Answers askIfNotRated while the player has not rated, askAgainIfRated once they have.
        /// </summary>
        public bool ShowDialogue(bool askIfNotRated, bool askAgainIfRated) {
            return PlayerPrefs.GetInt(RatedKey) == 0 ? askIfNotRated : askAgainIfRated;
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
            StarScript.OnStarClicked -= OnStarClicked;
            if (scene.name != "RateMeScene") return;
            if (OnDialogueShown != null)
                OnDialogueShown(false);
            StarScript.OnStarClicked += OnStarClicked;
        }

        private void OnStarClicked(bool positive, float x) {
            StarScript.OnStarClicked -= OnStarClicked;
            PlayerPrefs.SetInt(RatedKey, 1);
            if (positive)
                Application.OpenURL(storeUrl);
            Application.LoadLevel(nextScene);
        }
    }
}
