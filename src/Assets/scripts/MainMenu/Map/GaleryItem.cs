/*
 * Picks a puzzle grid size for a gallery entry when it starts. The difficulty in id_Hard selects a
 * pair of n by m layouts, and a coin flip chooses one of the two. Any other id_Hard value leaves n
 * and m as set in the inspector, and the path, id and canOpen fields are only stored here.
 */
using UnityEngine;
using System.IO;
using Assets.scripts.All;

namespace Assets.scripts.MainMenu.Map
{
    class GaleryItem : MonoBehaviour
    {
        public string Path;
        public string Path2;
        public int n;
        public int m;
        public int id_Hard;
        public int id;

        public bool canOpen;
        void Start()
        {
            switch (id_Hard)
            {
                case 1:
                    // Integer Random.Range excludes the upper bound, so r is 0 or 1, an even split
                    // between the two layouts.
                    int r = UnityEngine.Random.Range(0, 2);
                    if (r == 0)
                    {
                        n = 2;
                        m = 2;
                    }
                    else
                    {
                        n = 3;
                        m = 3;
                    }
                    break;
                case 2:
                    int r1 = UnityEngine.Random.Range(0, 2);
                    if (r1 == 0)
                    {
                        n = 4;
                        m = 4;
                    }
                    else
                    {
                        n = 3;
                        m = 5;
                    }
                    break;
                case 3:
                    int r2 = UnityEngine.Random.Range(0, 2);
                    if (r2 == 0)
                    {
                        n = 4;
                        m = 6;
                    }
                    else
                    {
                        n = 3;
                        m = 7;
                    }
                    break;
            }
        }
    }
}
