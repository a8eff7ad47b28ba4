using Assets.scripts.Combined;
using Assets.scripts.Exchange;
using Assets.scripts.Fifteen;
using Assets.scripts.HexExchange;
using Assets.scripts.TwoPhotosChange;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The photo puzzles' game scenes, one per level type. The level's pictures and hex pieces come from
    /// the menu's art (Galery/...); the square modes also carry the photo button for the photo mode.
    /// </summary>
    public static class PuzzleModeScenes
    {
        public static void Art() { }

        /// <summary>
        /// The photo button: it shows the live camera picture (C_Photo), a tap on it turns the picture on
        /// or off, and a tap on its Shot child takes the frame as the puzzle picture. Built before the
        /// game, so that the camera is open when the game starts.
        /// </summary>
        static C_Photo Photo()
        {
            var go = Build.Sprite("PhotoButton", Build.Pic("PhotoButton", 200, 200), 0, 0, -2).gameObject;
            go.AddComponent<SphereCollider>();
            var photo = go.AddComponent<C_Photo>();
            ClickCall.On(go, photo, "CameraSkreen");
            var shot = Build.Sprite("Shot", Build.Pic("Shot", 100, 60), 0, -1.5f, -3, go.transform).gameObject;
            shot.AddComponent<BoxCollider>();
            ClickCall.On(shot, photo, "ScreenShot");
            return photo;
        }

        static T Game<T>(string name, C_Photo photo) where T : MonoBehaviour
        {
            var game = Build.Obj(name).AddComponent<T>();
            if (photo != null) photo.gameController = game;
            return game;
        }

        /// <summary>The picture that a game cuts when it opens with no level picture.</summary>
        static Texture2D Picture(string name) { return Build.Tex(name, 1280, 720); }

        public static void Fifteen()
        {
            Build.Camera();
            var photo = Photo();
            var game = Game<C_Game>("Fifteen", photo);
            game.photoButton = photo.gameObject;
            game.sp = Picture("FifteenPicture");
        }

        /// <summary>The kids' swap puzzle scene, with the photo button.</summary>
        public static void Combined()
        {
            var photo = Photo();
            KidsPuzzleScenes.Swap();
            var game = Object.FindObjectOfType<C_Cut_Puzzle>();
            photo.gameController = game;
            game.photoButton = photo.gameObject;
        }

        public static void Exchange()
        {
            Build.Camera();
            var photo = Photo();
            var game = Game<C_Cut_Puzzle1>("Exchange", photo);
            game.photoButton = photo.gameObject;
            game.heightmap = Picture("ExchangePicture");
            game.smoothing_menu = 8;
            game.p_s = Build.Obj("Sparks").AddComponent<ParticleSystem>();
        }

        public static void Turn()
        {
            Build.Camera();
            var photo = Photo();
            var game = Game<C_TurnsController>("Turn", photo);
            game.photoButton = photo.gameObject;
            game.sp = Picture("TurnPicture");
        }

        public static void TwoPhotosChange()
        {
            var cam = Build.Camera();
            var photo = Photo();
            var game = Game<PhotosChangeController>("TwoPhotosChange", photo);
            game.cam = cam.gameObject;
            game.photoButton = photo.gameObject;
            game.sp = Picture("TwoPhotosPicture");
            game.selectButton = Build.Sprite("SelectButton", Build.Pic("SelectButton", 150, 100), 7.5f, -4, -2).gameObject;
        }

        public static void HexCombined() { KidsPuzzleScenes.Hex(); }

        public static void HexExchange()
        {
            Build.Camera();
            var photo = Photo();
            var game = Game<HexExchangeController>("HexExchange", photo);
            game.PhotoButton = photo.gameObject;
            game.DarckSprite = Build.Pic("HexShadow");
            game.Sprite3D = Build.Pic("Hex3D");
        }

        public static void HexTurns()
        {
            Build.Camera();
            Game<C_HexGmaeController>("HexTurns", null).Sprite3D = Build.Pic("Hex3D");
        }
    }
}
