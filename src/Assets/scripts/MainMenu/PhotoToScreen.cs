/*
 * Scales a sprite uniformly so that it fills the main camera's view. The constructor measures the
 * view and the sprite in world units and picks the larger of the two fit ratios, so one axis
 * matches the view exactly and the other overflows. It applies that factor to the sprite's local
 * scale. The factor is also kept in the static k.
 */
using UnityEngine;

namespace Assets.scripts.MainMenu
{
    class PhotoToScreen
    {
        /// <summary>
        /// Factor from the most recent construction, shared by every caller and overwritten by each
        /// new one.
        /// </summary>
        public static float k;
        public PhotoToScreen(SpriteRenderer sp)
        {
            // Assumes the camera is centred on the origin, so the bottom-left world point is minus
            // half the view.
            float _screenHeight = -Camera.main.ScreenToWorldPoint(Vector3.zero).y * 2;
            float _screenWidth = -Camera.main.ScreenToWorldPoint(Vector3.zero).x * 2;

            // Sprite bounds are multiplied by the current local scale, so an already scaled sprite
            // is measured at its on-screen size.
            float _spriteHeight = sp.sprite.bounds.size.y * sp.gameObject.transform.localScale.y;
            float _spriteWidth = sp.sprite.bounds.size.x * sp.gameObject.transform.localScale.x;


            // Chooses the larger ratio. For a 10 by 18 view and a 5 by 5 sprite, the ratios are
            // 3.6 for height and 2 for width, so 3.6 is used and the sprite becomes 18 by 18.
            if (_screenHeight / _spriteHeight < _screenWidth / _spriteWidth)
            {
                float _currentK = _screenWidth / _spriteWidth;
                k = _currentK;
                sp.gameObject.transform.localScale = new Vector3(sp.gameObject.transform.localScale.x * _currentK,
                    sp.gameObject.transform.localScale.y * _currentK, sp.gameObject.transform.localScale.z * _currentK);
            }
            else
            {
                float _currentK = _screenHeight / _spriteHeight;
                k = _currentK;
                sp.gameObject.transform.localScale = new Vector3(sp.gameObject.transform.localScale.x * _currentK,
                    sp.gameObject.transform.localScale.y * _currentK, sp.gameObject.transform.localScale.z * _currentK);
            }
        }
    }
}
