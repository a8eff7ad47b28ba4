/*
 * On start, shows each child's saved star state by setting its sprite from RandomGame.StarSprite.
 */
using UnityEngine;
using Assets.scripts.MainMenu;

namespace Assets.scripts.MainMenu
{
    public class StarLoader : MonoBehaviour
    {


        void Start()
        {
            string _companuName = "Companu" + name;


            for (int i = 0; i < transform.childCount; i++)
            {
                // The key is "Companu" plus the object's name plus the child number, counted from
                // 1. A missing key reads as 0.
                transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = RandomGame.StarSprite[PlayerPrefs.GetInt(_companuName + (i + 1))];
            }
        }
    }
}
