/*
 * At scene start, copies the inspector sprites into SplitTexture's static fields, runs
 * Winner.DictInit and restores or detects the saved language.
 */
using UnityEngine;
namespace Assets.scripts.All
{
    public class PSInitor : MonoBehaviour
    {
        public ParticleSystem ps;
        public Sprite BackSprite;
        public Sprite Sprite3D;
        void Start()
        {
            SplitTexture.BackSprite = BackSprite;
            SplitTexture.Sprite3D = Sprite3D;
            Winner.DictInit();
            Language.SetLang();

        }

    }
}
