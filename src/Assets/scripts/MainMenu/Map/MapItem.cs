/*
 * Resolves a map button to its level description and scales the button for selection feedback.
 * Click reloads and parses the Levels XML resource on every call, then returns the entry that
 * matches this item's Block and Level. Select and UnSelect change the scale by the same amount, so
 * they must be called in pairs to restore the original size.
 */
using UnityEngine;
using System.Xml;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using Assets.scripts.All;

namespace Assets.scripts.MainMenu.Map
{
    class MapItem : MonoBehaviour
    {
        public int Block;
        public int Level;
        public List<LevelModel> LevelsModels;

        public LevelModel Click()
        {
            LevelsModels = new List<LevelModel>();
            var xmlsource = (TextAsset)Resources.Load("Levels", typeof(TextAsset));

            var xr = XmlReader.Create(new StringReader(xmlsource.text));
            // Holds the block of the most recent LevelBlock element, and level elements that
            // follow inherit it, so document order decides which block a level belongs to.
            var levelBlock = 0;
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element)
                {
                    if (xr.Name == "LevelBlock")
                        levelBlock = int.Parse(xr.GetAttribute("block"));

                    if (xr.Name == "level")
                    {
                        var images = xr.GetAttribute("image");

                        // Level elements without an image attribute are skipped and can never be
                        // returned.
                        if (images != null)
                        {
                            LevelsModels.Add(new LevelModel()
                                        {
                                            LevelBlock = levelBlock,
                                            LevelImages = images.Split(' '),
                                            LevelType = xr.GetAttribute("type"),
                                            LevelNumber = int.Parse(xr.GetAttribute("number")),
                                            LevelPartCount = new Vector2(int.Parse(xr.GetAttribute("n")), int.Parse(xr.GetAttribute("m")))
                                        });

                        }



                    }
                }
            }

            // Yields null when no level matches both block and number; with duplicates, the first
            // in document order wins.
            var res = LevelsModels.Where(levelsModel => levelsModel.LevelBlock == Block && levelsModel.LevelNumber == Level).FirstOrDefault();
            print(res);
            return res;


        }

        public void Select()
        {
            transform.localScale += new Vector3(0.2f, 0.2f);
        }

        public void UnSelect()
        {
            transform.localScale -= new Vector3(0.2f, 0.2f);
        }
    }
}
