/*
 * Reads input on the level map every frame. Escape and the BackButton load scene 1, a press on a
 * MapItems object selects it, and releasing the mouse opens it. The release stores the item's
 * LevelModel in the static field that the LevelSetings Star methods read. It then either starts
 * the level at once or opens the star dialog.
 */
using Assets.scripts.All;
using Assets.scripts.MainMenu;
using Assets.scripts.MainMenu.Map;
using UnityEngine;

namespace Assets.scripts.ScensControllers
{
    public class LevelsController : MonoBehaviour
    {
        /// <summary>
        /// Read by LevelSetings.Star1 to Star3; cleared in Start, so it is null until an item is
        /// released.
        /// </summary>
        public static LevelModel LevelModel;
        private MapItem _mapItem;

        private void Start()
        {
            LevelModel = null;
        }

        void Update()
        {
            Click();
        }

        private void Click()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.LoadLevel(1);
            }
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if ((Physics.Raycast(ray, out hit, 500)))
                {
                    if (hit.collider.CompareTag("MapItems"))
                    {
                        _mapItem = hit.collider.gameObject.GetComponent<MapItem>();
                        _mapItem.Select();
                    }
                    if (hit.collider.gameObject.name == "BackButton")
                    {
                        Sate.IsGame = true;
                        Application.LoadLevel(1);
                    }
                    if (hit.collider.CompareTag("TargetButton"))
                    {
                        GetComponent<LevelSetings>().ShowCanvas();
                    }
                }
            }
            // The item is remembered from the press, so the release opens it even if the pointer
            // has moved off it.
            if (Input.GetMouseButtonUp(0) && _mapItem != null)
            {
                _mapItem.UnSelect();
                LevelModel = _mapItem.Click();
                Sate.PPPos = _mapItem.Level;
               
                // Types whose name starts with H skip the star dialog and start at PPVal 3 with
                // the model's own part count.
                if (LevelModel.LevelType[0] =='H')
                {
                    Sate.PPVal = 3;
                    StartCoroutine(new Level(LevelModel).c_Rotate1(LevelModel.LevelType));
                }
                else
                {
                    GetComponent<LevelSetings>().ShowStars();
                }
                _mapItem = null;
            }
        }
    }
}
