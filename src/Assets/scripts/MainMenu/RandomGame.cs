/*
 * Runs the main menu's mode and picture selection: it locks gallery tiles by saved per-block
 * progress, lets the player pick a game type and then one or two pictures, and starts a level from
 * that choice. Each screen change pushes an undo closure onto _functionsStack, and the BackButton
 * pops and runs the newest one, so every forward step must push exactly the action that reverses
 * it. On-screen state lives in _levelModel and the flags _isHexGames and _isTwoPhotoExchange,
 * while cross-scene state goes through the static Sate and SelectPhoto fields. Start rebuilds the
 * right screen from those statics when the scene is reloaded after a game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Assets.scripts.All;
using Assets.scripts.MainMenu.Map;
using UnityEngine;
using UnityEngine.UI;
using Language = Assets.scripts.All.Language;

namespace Assets.scripts.MainMenu {
    
    class RandomGame : MonoBehaviour {

        /// <summary>
        /// Label that SetLevelPartCount fills with the grid size, such as "4x4".
        /// </summary>
        public Text Text;

        public GameObject Canvas;
        public GameObject StartsGames;
        public GameObject Keys;
        public GameObject RandomGames;
        public GameObject HexGalery;
        public GameObject CubGalery;
        public GameObject StartButton;
        public GameObject Buttons;
        public GameObject Back;
        public GameObject Languages;
        public GameObject Lock;
        /// <summary>
        /// Star images indexed by Stars(); index 0 is used for any unearned star and indices 1 to 3
        /// for an earned star at positions 1 to 3.
        /// </summary>
        public Sprite[] StarSprites;

        /// <summary>
        /// The level being configured, with its type, image paths and part count; it is passed to
        /// Level when a Play button is pressed.
        /// </summary>
        private readonly LevelModel _levelModel = new LevelModel();

        public Transform TypeLevelPlace;
        public GameObject StartBackGr;

        /// <summary>
        /// Static copy of StarSprites, set in Start, so other code can reach the sprites without a
        /// reference to this component.
        /// </summary>
        public static Sprite[] StarSprite;
        private bool _isTwoPhotoExchange;
        private bool _isHexGames, _LanguageActiv;

        private GameObject _tmpImage, _tmpSelect;
        /// <summary>
        /// Counts language flags that have finished a _GoTo move; the language Lock is released
        /// when it reaches 5.
        /// </summary>
        private byte _onPos;

        /// <summary>
        /// _typeLevel is the copy of the chosen game-type icon shown at TypeLevelPlace; _fotoBack
        /// is the dimmed full-screen copy of the chosen picture, created on first use and reused
        /// after that.
        /// </summary>
        private GameObject _typeLevel, _fotoBack;

        /// <summary>
        /// Pointer position at press, compared on release so that a drag of 100 pixels or more does
        /// not count as a tap.
        /// </summary>
        private Vector3 _clickStartPos;

        /// <summary>
        /// Undo stack for the Back button; each forward navigation pushes the closure that restores
        /// the previous screen.
        /// </summary>
        private readonly Stack<Function> _functionsStack = new Stack<Function>();

        void Start() {
            StarSprite = StarSprites;

            // Resets the shared SelectPhoto statics to their menu defaults before any selection is
            // made.
            SelectPhoto.Path = null;
            SelectPhoto.HasNext = false;
            SelectPhoto.IsCompany = false;
            SelectPhoto.LevelBlockName = "Main-";
            SelectPhoto.IsPhoto = false;
            SelectPhoto.M = 3;
            SelectPhoto.N = 3;
            SelectPhoto.UsingImage = null;
            SelectPhoto.UsingImageSecond = null;
            SelectPhoto.MaxCurrent = -1;

            // Collapses all language flags onto their parent so the list starts closed.
            for (var i = 0; i < Languages.transform.childCount; i++) {
                Languages.transform.GetChild(i).localPosition = new Vector3(0, 0, 0);
            }

            SetLanguage();

            // Progress keys in block order; index k holds the highest unlocked level number of
            // block k + 1.
            string[] pp = {
                "BasketLevel",
                "BicycleLevel",
                "CarLevel",
                "GardenLevel",
                "OrchestraLevel",
                "PhoneLevel",
                "ProffLevel",
                "ScalesLevel",
                "ShopLevel",
                "SupermarketLevel"
            };

            int currentLev = -1;

            for (int i = 0; i < CubGalery.transform.childCount; i++) {
                // Tiles are grouped by block, and the last character of a tile name is its level
                // digit; a digit of 1 starts the next block. For example, tiles named a1, a2, a3,
                // b1 read BasketLevel for the first three and BicycleLevel for b1, so the first
                // child must end in 1, or currentLev stays at -1.
                currentLev = int.Parse(CubGalery.transform.GetChild(i).name[CubGalery.transform.GetChild(i).name.Length - 1] + string.Empty) == 1 ? currentLev + 1 : currentLev;
                // A stored 0 or a missing key counts as 1, so the first level of every block is
                // always open.
                int value = PlayerPrefs.GetInt(pp[currentLev]) != 0 ? PlayerPrefs.GetInt(pp[currentLev]) : 1;
                // Tiles at or below the stored progress stay active; if BasketLevel is 2, then a1
                // and a2 stay open and a3 is greyed.
                if (int.Parse(CubGalery.transform.GetChild(i).name[CubGalery.transform.GetChild(i).name.Length - 1] + string.Empty) <= value) {
                    continue;
                }

                // A locked tile is dimmed, cannot be hit by the raycast, and has its star plate
                // hidden.
                CubGalery.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                CubGalery.transform.GetChild(i).gameObject.GetComponent<Collider>().enabled = false;
                CubGalery.transform.GetChild(i).Find("Plashka").gameObject.SetActive(false);
            }

            var levels = new List<LevelModel>();

            // Reads the Levels text asset as XML; each LevelBlock element sets the block number
            // for the level elements that follow it.
            var textasset = (TextAsset)Resources.Load("Levels", typeof(TextAsset));
            var reader = XmlReader.Create(new System.IO.StringReader(textasset.text));
            var levelBlock = 0;

            while (reader.Read()) {
                if (reader.NodeType != XmlNodeType.Element) continue;

                if (reader.Name == "LevelBlock") {
                    levelBlock = int.Parse(reader.GetAttribute("block"));
                }
                if (reader.Name == "level") {
                    var image = reader.GetAttribute("image");
                    // Level elements without an image attribute are skipped.
                    if (image == null) continue;
                    // The image attribute may list several paths separated by spaces; the part
                    // count is built as (n, m).
                    levels.Add(new LevelModel {
                        LevelBlock = levelBlock,
                        LevelImages = image.Split(' '),
                        LevelType = reader.GetAttribute("type"),
                        LevelNumber = int.Parse(reader.GetAttribute("number")),
                        LevelPartCount = new Vector2(int.Parse(reader.GetAttribute("n")), int.Parse(reader.GetAttribute("m")))
                    });
                }
            }

            for (int i = 0; i < HexGalery.transform.childCount; i++) {
                // A hex tile is matched to the first level whose first image equals the tile's
                // GaleryItem path.
                var level = levels.Where(levelsModel => levelsModel.LevelImages[0] == HexGalery.transform.GetChild(i).gameObject.GetComponent<GaleryItem>().Path).FirstOrDefault();

                if (level == null) {
                    // A tile that no level uses is only dimmed; its collider stays enabled.
                    HexGalery.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                } else {
                    int value = 0;
                    // Maps the block number to its progress key, with the same rule as above that
                    // 0 counts as 1; a block outside 1 to 10 leaves value at 0, so every level
                    // number of 1 or more stays locked.
                    switch (level.LevelBlock) {
                        case 1:
                            value = PlayerPrefs.GetInt("BasketLevel") != 0 ? PlayerPrefs.GetInt("BasketLevel") : 1;
                            break;
                        case 2:
                            value = PlayerPrefs.GetInt("BicycleLevel") != 0 ? PlayerPrefs.GetInt("BicycleLevel") : 1;
                            break;
                        case 3:
                            value = PlayerPrefs.GetInt("CarLevel") != 0 ? PlayerPrefs.GetInt("CarLevel") : 1;
                            break;
                        case 4:
                            value = PlayerPrefs.GetInt("GardenLevel") != 0 ? PlayerPrefs.GetInt("GardenLevel") : 1;
                            break;
                        case 5:
                            value = PlayerPrefs.GetInt("OrchestraLevel") != 0 ? PlayerPrefs.GetInt("OrchestraLevel") : 1;
                            break;
                        case 6:
                            value = PlayerPrefs.GetInt("PhoneLevel") != 0 ? PlayerPrefs.GetInt("PhoneLevel") : 1;
                            break;
                        case 7:
                            value = PlayerPrefs.GetInt("ProffLevel") != 0 ? PlayerPrefs.GetInt("ProffLevel") : 1;
                            break;
                        case 8:
                            value = PlayerPrefs.GetInt("ScalesLevel") != 0 ? PlayerPrefs.GetInt("ScalesLevel") : 1;
                            break;
                        case 9:
                            value = PlayerPrefs.GetInt("ShopLevel") != 0 ? PlayerPrefs.GetInt("ShopLevel") : 1;
                            break;
                        case 10:
                            value = PlayerPrefs.GetInt("SupermarketLevel") != 0 ? PlayerPrefs.GetInt("SupermarketLevel") : 1;
                            break;
                    }

                    // Locks the tile when its level number is above the saved progress; for
                    // example, a level number of 4 is locked while ShopLevel stores 3.
                    if (value < level.LevelNumber || level == null) {
                        HexGalery.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                        HexGalery.transform.GetChild(i).GetComponent<Collider>().enabled = false;
                    }
                }
            }


            // Sate.IsGame and Sate.IsRandom pick the screen to restore when this scene is loaded;
            // both are cleared here so a later reload starts at the main buttons.
            if (!Sate.IsGame) {
                // Returns to a random-mode gallery: the mode list opens first and the saved game
                // type then opens its gallery, giving two undo steps.
                if (Sate.IsRandom) {
                    print("Ramdoooooom");
                    Sate.IsGame = false;
                    Sate.IsRandom = false;
                    Back.SetActive(true);
                    RandomGames.SetActive(true);
                    Keys.SetActive(false);
                    Buttons.SetActive(false);

                    StartBackGr.SetActive(false);

                    // Recreates the type icon directly at TypeLevelPlace, from the sprite stored
                    // in Sate.Crutch when a gallery tile was released.
                    _typeLevel = new GameObject();

                    SpriteRenderer renderer = _typeLevel.AddComponent<SpriteRenderer>();

                    renderer.sprite = Sate.Crutch;
                    _typeLevel.transform.localScale = new Vector3(0.3f, 0.3f);
                    _typeLevel.transform.SetParent(TypeLevelPlace);
                    _typeLevel.transform.localPosition = new Vector3();

                    _functionsStack.Push(() => {
                        StartBackGr.SetActive(true);
                        Back.SetActive(false);
                        Buttons.SetActive(true);
                        RandomGames.SetActive(false);
                        Keys.SetActive(true);
                    });

                    // TwoPhotosChange uses the square gallery in two-picture mode; any other type
                    // whose name starts with 'H' (for example "HexTurns") uses the hex gallery.
                    if (Sate.LevelType == "TwoPhotosChange") {
                        _isTwoPhotoExchange = true;
                    } else {
                        _isHexGames = Sate.LevelType[0] == 'H';
                    }

                    _levelModel.LevelType = Sate.LevelType;

                    if (_isHexGames) {
                        HexGalery.SetActive(true);
                        RandomGames.SetActive(false);
                        _functionsStack.Push(() => {
                            Destroy(_typeLevel);
                            _typeLevel = null;

                            _isHexGames = false;
                            HexGalery.SetActive(false);
                            RandomGames.SetActive(true);
                        });
                    } else {
                        CubGalery.SetActive(true);
                        RandomGames.SetActive(false);
                        Canvas.SetActive(true);
                        _functionsStack.Push(() => {
                            Destroy(_typeLevel);
                            _typeLevel = null;

                            _isTwoPhotoExchange = false;
                            CubGalery.SetActive(false);
                            RandomGames.SetActive(true);
                            Canvas.SetActive(false);
                        });
                    }

                    // Resets the grid to size index 0 and refreshes the star plates for the
                    // restored type.
                    SetLevelPartCount(0);
                    Stars();
                }

                // Cleared on every path where IsGame is false, so a stale icon cannot be reused.
                Sate.Crutch = null;
            }
            else {
                // Back from a company level: reopens the level list and scrolls it back to the
                // position saved in Sate.ScrolLock.
                StartCoroutine(Skroloc());


                Sate.IsGame = false;
                Sate.IsRandom = false;
                StartsGames.SetActive(true);
                Keys.SetActive(false);
                Buttons.SetActive(false);
                Back.SetActive(true);

                StartBackGr.SetActive(false);

                _functionsStack.Push(() => {
                    StartBackGr.SetActive(true);
                    Back.SetActive(false);
                    Buttons.SetActive(true);
                    StartsGames.SetActive(false);
                    Keys.SetActive(true);
                });
            }
        }

        void Update() {
            // All input is handled through a physics raycast, up to 500 units, from the pointer
            // into the scene.
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Input.GetMouseButtonDown(0)) {
                if (!Physics.Raycast(ray, out hit, 500)) return;
                // The Lock collider covers the language flags while they move; a hit on it
                // swallows the click.
                if (hit.collider.gameObject.name == "Lock") return;
                _clickStartPos = Input.mousePosition;

                // While the list is open, a click on any flag closes the list and selects that
                // language by the flag's object name; while it is closed, a click spreads the
                // flags to x = -2 * index. Both paths enable Lock until the moves finish.
                if (hit.collider.gameObject.CompareTag("Languages")) {
                    if (_LanguageActiv) {
                        _LanguageActiv = false;
                        Lock.GetComponent<Collider>().enabled = true;
                        for (var i = 0; i < Languages.transform.childCount; i++) {
                            StartCoroutine(_GoTo(Languages.transform.GetChild(i), new Vector3(0, 0, 0)));
                        }

                        SetLanguage(hit.collider.gameObject.name);

                    }
                    else {
                        _LanguageActiv = true;
                        Lock.GetComponent<Collider>().enabled = true;
                        for (var i = 0; i < Languages.transform.childCount; i++) {
                            StartCoroutine(_GoTo(Languages.transform.GetChild(i), new Vector3(-2 * i, 0, 0)));
                        }
                    }
                }

                // Kompany opens the level list and Random opens the game-type list; each pushes an
                // undo that restores the main buttons.
                if (hit.collider.gameObject.name == "Kompany") {
                    StartsGames.SetActive(true);
                    Keys.SetActive(false);
                    Buttons.SetActive(false);
                    Back.SetActive(true);

                    StartBackGr.SetActive(false);

                    _functionsStack.Push(() => {
                        StartBackGr.SetActive(true);
                        Back.SetActive(false);
                        Buttons.SetActive(true);
                        StartsGames.SetActive(false);
                        Keys.SetActive(true);
                    });
                }
                if (hit.collider.gameObject.name == "Random") {
                    Back.SetActive(true);
                    RandomGames.SetActive(true);
                    Keys.SetActive(false);
                    Buttons.SetActive(false);

                    StartBackGr.SetActive(false);

                    _functionsStack.Push(() => {
                        StartBackGr.SetActive(true);
                        Back.SetActive(false);
                        Buttons.SetActive(true);
                        RandomGames.SetActive(false);
                        Keys.SetActive(true);
                    });
                }

                if (hit.collider.gameObject.name == "BackButton") {
                    // Pop throws when the stack is empty, so a Back tap with nothing to undo is
                    // ignored by the empty catch.
                    try {
                        _functionsStack.Pop()();
                    }
                    catch {
                        
                    }
                }


                // Play starts a level with the part count currently chosen and without setting the
                // Sate progress fields.
                if (hit.collider.gameObject.name == "Play") {
                    StartCoroutine(new Level(_levelModel).c_Rotate1(_levelModel.LevelType));
                }



                // Play1, Play2 and Play3 use size indices 0, 4 and 6 and star slots 0, 1 and 2 of
                // the stored three-digit string. For example, with a stored "210", Play2 reads '1'
                // and sets PPVal to 2, the next star to earn, capped at 3.
                if (hit.collider.gameObject.name == "Play1") {
                    SetLevelPartCount(0);

                    Sate.PPPath = "random" + _levelModel.LevelType + _levelModel.LevelImages[0];
                    var value = string.IsNullOrEmpty(PlayerPrefs.GetString(Sate.PPPath))
                        ? "000"
                        : PlayerPrefs.GetString(Sate.PPPath);
                    var stars = int.Parse(string.Empty + value[0]);
                    Sate.PPVal = stars < 3 ? stars + 1 : 3;
                    Sate.PPPos = 0;
                    Sate.IsRandom = true;
                    StartCoroutine(new Level(_levelModel).c_Rotate1(_levelModel.LevelType));
                }
                if (hit.collider.gameObject.name == "Play2") {
                    SetLevelPartCount(4);

                    Sate.PPPath = "random" + _levelModel.LevelType + _levelModel.LevelImages[0];
                    var value = string.IsNullOrEmpty(PlayerPrefs.GetString(Sate.PPPath))
                        ? "000"
                        : PlayerPrefs.GetString(Sate.PPPath);
                    var stars = int.Parse(string.Empty + value[1]);
                    Sate.PPVal = stars < 3 ? stars + 1 : 3;
                    Sate.PPPos = 1;
                    Sate.IsRandom = true;
                    StartCoroutine(new Level(_levelModel).c_Rotate1(_levelModel.LevelType));
                }

                if (hit.collider.gameObject.name == "Play3") {
                    SetLevelPartCount(6);

                    Sate.PPPath = "random" + _levelModel.LevelType + _levelModel.LevelImages[0];
                    var value = string.IsNullOrEmpty(PlayerPrefs.GetString(Sate.PPPath))
                        ? "000"
                        : PlayerPrefs.GetString(Sate.PPPath);
                    var stars = int.Parse(string.Empty + value[2]);
                    Sate.PPVal = stars < 3 ? stars + 1 : 3;
                    Sate.PPPos = 2;
                    Sate.IsRandom = true;
                    StartCoroutine(new Level(_levelModel).c_Rotate1(_levelModel.LevelType));
                }

                // A press on a level-list item or a gallery tile only records the target; the
                // action happens on release.
                if (hit.collider.gameObject.CompareTag("StartGames")) {
                    _tmpSelect = hit.collider.gameObject;
                }

                if (hit.collider.gameObject.CompareTag("MapItems")) {
                    // Maps the chosen mode to its LevelType string; the hex modes and
                    // TwoPhotosChange also set the flag that decides the gallery and the size
                    // table.
                    switch (hit.collider.gameObject.GetComponent<ChooseGame>().Names) {
                        case GameNames.Fifteen:
                            _levelModel.LevelType = "Fifteen";
                            break;
                        case GameNames.Combined:
                            _levelModel.LevelType = "Combined";
                            break;
                        case GameNames.Exchange:
                            _levelModel.LevelType = "Exchange";
                            break;
                        case GameNames.HexCombined:
                            _levelModel.LevelType = "HexCombined";
                            _isHexGames = true;
                            break;
                        case GameNames.HexExchange:
                            _levelModel.LevelType = "HexExchange";
                            _isHexGames = true;
                            break;
                        case GameNames.HexTurns:
                            _levelModel.LevelType = "HexTurns";
                            _isHexGames = true;
                            break;
                        case GameNames.Turn:
                            _levelModel.LevelType = "Turn";
                            break;
                        case GameNames.TwoPhotosChange:
                            _levelModel.LevelType = "TwoPhotosChange";
                            _isTwoPhotoExchange = true;
                            break;
                    }

                    // Saves the list position so Skroloc can restore it on return.
                    Sate.ScrolLock = StartsGames.transform.position;

                    // Clones the tapped icon at 90% scale and flies it to TypeLevelPlace with
                    // _ToLTP.
                    _typeLevel = new GameObject();

                    SpriteRenderer renderer = _typeLevel.AddComponent<SpriteRenderer>();

                    renderer.sprite = hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite;
                    _typeLevel.transform.localScale = hit.collider.transform.localScale;
                    _typeLevel.transform.localScale *= 0.9f;
                    _typeLevel.transform.position = hit.collider.transform.position;
                    StartCoroutine(_ToLTP());

                    if (_isHexGames) {
                        HexGalery.SetActive(true);
                        RandomGames.SetActive(false);
                        _functionsStack.Push(() => {
                            Destroy(_typeLevel);
                            _typeLevel = null;

                            _isHexGames = false;
                            HexGalery.SetActive(false);
                            RandomGames.SetActive(true);
                        });
                    } else {
                        CubGalery.SetActive(true);
                        RandomGames.SetActive(false);
                        Canvas.SetActive(true);
                        _functionsStack.Push(() => {
                            Destroy(_typeLevel);
                            _typeLevel = null;

                            _isTwoPhotoExchange = false;
                            CubGalery.SetActive(false);
                            RandomGames.SetActive(true);
                            Canvas.SetActive(false);
                        });
                    }

                    // Every new mode starts at size index 0, and the star plates are read for this
                    // type because the stored keys include LevelType.
                    SetLevelPartCount(0);
                    Stars();
                }

                if (hit.collider.gameObject.CompareTag("Galery")) {
                    _tmpSelect = hit.collider.gameObject;
                }
            }

            if (Input.GetMouseButtonUp(0)) {
                if (!Physics.Raycast(ray, out hit, 500)) {
                    _tmpSelect = null;
                    return;
                }

                // A level-list item loads the scene named after it plus "Level", but only if press
                // and release hit the same object with less than 100 pixels of movement.
                if (hit.collider.gameObject.CompareTag("StartGames") && Vector3.Distance(_clickStartPos, Input.mousePosition) < 100f) {
                    if (_tmpSelect == null || !_tmpSelect.Equals(hit.collider.gameObject)) {
                        _tmpSelect = null;
                        return;
                    }

                    Sate.ScrolLock = StartsGames.transform.position;
                    Application.LoadLevel(hit.collider.gameObject.name + "Level");
                }

                if (hit.collider.CompareTag("Galery") && _tmpSelect != null && Vector3.Distance(_clickStartPos, Input.mousePosition) < 100f) {
                    // Saved before the same-object check so that Start can redraw the type icon
                    // when this scene is loaded again.
                    Sate.Crutch = _typeLevel.GetComponent<SpriteRenderer>().sprite;

                    if (!_tmpSelect.Equals(hit.collider.gameObject)) {
                        _tmpSelect = null;
                        return;
                    }

                    // Hex modes take one picture and show the Start button in its plain form: its
                    // sprite and collider are on and its children hidden; the undo reverses each
                    // of these.
                    if (_isHexGames) {
                        _levelModel.LevelImages = new string[1];
                        
                        SelectPhoto.IsPhoto = false;
                        SelectPhoto.Path = hit.collider.gameObject.GetComponent<GaleryItem>().Path;
                        _levelModel.LevelImages[0] = SelectPhoto.Path;

                        StartButton.SetActive(true);
                        for (int i = 0; i < StartButton.transform.childCount; i++) {
                            StartButton.transform.GetChild(i).gameObject.SetActive(false);
                        }
                        StartButton.GetComponent<SpriteRenderer>().enabled = true;
                        StartButton.GetComponent<BoxCollider>().enabled = true;

                        HexGalery.SetActive(false);

                        _functionsStack.Push(() => {
                            for (int i = 0; i < StartButton.transform.childCount; i++) {
                                StartButton.transform.GetChild(i).gameObject.SetActive(true);
                            }
                            StartButton.GetComponent<SpriteRenderer>().enabled = false;
                            StartButton.GetComponent<BoxCollider>().enabled = false;
                            SelectPhoto.Path = null;
                            SelectPhoto.UsingImage = null;
                            StartButton.SetActive(false);
                            HexGalery.SetActive(true);
                        });
                    } else {
                        if (_isTwoPhotoExchange) {
                            // Two-picture mode: the first tap stores image 0, dims that tile and
                            // disables its collider so it cannot be picked twice.
                            if (_tmpImage == null) {
                                _levelModel.LevelImages = new string[2];
                                _levelModel.LevelImages[0] = hit.collider.gameObject.GetComponent<GaleryItem>().Path;

                                _tmpImage = hit.collider.gameObject;
                                _tmpImage.GetComponent<Collider>().enabled = false;
                                _tmpImage.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

                                // This single undo also covers the second pick, because the second
                                // tap pushes nothing; Back from the Start screen returns to the
                                // gallery and frees the first tile.
                                _functionsStack.Push(() => {
                                    if (_fotoBack != null) _fotoBack.SetActive(false);
                                    SelectPhoto.UsingImageSecond = null;
                                    _tmpImage.GetComponent<Collider>().enabled = true;
                                    _tmpImage.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 255);
                                    _tmpImage = null;
                                    StartButton.SetActive(false);
                                    SelectPhoto.UsingImage = null;
                                    CubGalery.SetActive(true);
                                    Canvas.SetActive(true);
                                });
                            } else {
                                // Second tap: LevelImages already has length 2 from the first tap;
                                // the background shows image 0.
                                _levelModel.LevelImages[1] = hit.collider.gameObject.GetComponent<GaleryItem>().Path;
                                CubGalery.SetActive(false);
                                StartButton.SetActive(true);
                                Canvas.SetActive(false);
                                FotoOnBack();
                            }
                        } else {
                            // Single-picture modes: one tap picks the picture, hides the gallery
                            // and shows the Start button over the dimmed picture.
                            _levelModel.LevelImages = new string[1];
                            _levelModel.LevelImages[0] = hit.collider.gameObject.GetComponent<GaleryItem>().Path;
                            CubGalery.SetActive(false);
                            StartButton.SetActive(true);
                            Canvas.SetActive(false);
                            FotoOnBack();

                            _functionsStack.Push(() => {
                                _fotoBack.SetActive(false);
                                SelectPhoto.UsingImage = null;
                                CubGalery.SetActive(true);
                                StartButton.SetActive(false);
                                Canvas.SetActive(true);
                            });
                        }
                    }
                }
            }
        }

        private IEnumerator Skroloc() {

            // Waits 0.3 seconds, then eases the list toward the saved position by a factor of 10
            // times deltaTime per frame, and snaps it once within 0.01.
            yield return new WaitForSeconds(0.3f);

            while (Vector3.Distance(StartsGames.transform.position, Sate.ScrolLock) > 0.01f) {
                StartsGames.transform.position = Vector3.Lerp(StartsGames.transform.position, Sate.ScrolLock, 10 * Time.deltaTime);
                yield return null;
            }
            StartsGames.transform.position = Sate.ScrolLock;
        }

        /// <summary>
        /// Shows LevelImages[0] from Resources/Galery at 70% brightness as the backdrop.
        /// </summary>
        private void FotoOnBack() {
            SpriteRenderer sr;
            if (_fotoBack == null) {
                _fotoBack = new GameObject("FotoBack", typeof(SpriteRenderer));
                _fotoBack.SetActive(true);
                sr = _fotoBack.GetComponent<SpriteRenderer>();
                sr.sprite = Resources.Load<Sprite>(string.Format("Galery/{0}", _levelModel.LevelImages[0]));
                sr.color = new Color(0.7f, 0.7f, 0.7f);
                // ScreenToWorldPoint(Vector3.zero) gives the world position of the bottom-left
                // screen corner; the larger of the height ratio and the width ratio is used so the
                // sprite covers the screen. For example, a corner at (-5, -3) with a 4 x 2 sprite
                // gives 6 / 2 = 3 against 10 / 4 = 2.5, so the scale is 3.
                float scale = -2 * Camera.main.ScreenToWorldPoint(Vector3.zero).y / sr.sprite.bounds.size.y;
                if (scale < Mathf.Abs(2 * Camera.main.ScreenToWorldPoint(Vector3.zero).x / sr.sprite.bounds.size.x)) {
                    scale = Mathf.Abs(2 * Camera.main.ScreenToWorldPoint(Vector3.zero).x / sr.sprite.bounds.size.x);
                }
                _fotoBack.transform.localScale = new Vector3(_fotoBack.transform.localScale.x * scale, _fotoBack.transform.localScale.y * scale, _fotoBack.transform.localScale.z * scale);
            } else {
                // On reuse only the sprite changes; the scale from the first picture is kept.
                _fotoBack.SetActive(true);
                sr = _fotoBack.GetComponent<SpriteRenderer>();
                sr.sprite = Resources.Load<Sprite>(string.Format("Galery/{0}", _levelModel.LevelImages[0]));
                sr.color = new Color(0.7f, 0.7f, 0.7f);
            }
        }

        private IEnumerator _ToLTP() {
            // Eases the type icon toward TypeLevelPlace by 6 times deltaTime per frame and snaps
            // it once within 0.1.
            while (Vector3.Distance(_typeLevel.transform.position, TypeLevelPlace.position) > 0.1f) {
                _typeLevel.transform.position = Vector3.Lerp(_typeLevel.transform.position, TypeLevelPlace.position, 6 * Time.deltaTime);
                yield return null;
            }
            _typeLevel.transform.position = TypeLevelPlace.position;
        }

        /// <summary>
        /// Takes a float and truncates it to an index from 0 to 6; any other index leaves the
        /// previous part count unchanged. For example, index 4 gives 3x8 in two-picture mode and
        /// 4x4 otherwise.
        /// </summary>
        public void SetLevelPartCount(float i) {
            switch ((int)i) {
                case 0:
                    _levelModel.LevelPartCount = _isTwoPhotoExchange ? new Vector2(2, 6) : new Vector2(2, 2);
                    break;
                case 1:
                    _levelModel.LevelPartCount = _isTwoPhotoExchange ? new Vector2(3, 6) : new Vector2(3, 2);
                    break;
                case 2:
                    _levelModel.LevelPartCount = _isTwoPhotoExchange ? new Vector2(2, 7) : new Vector2(3, 3);
                    break;
                case 3:
                    _levelModel.LevelPartCount = _isTwoPhotoExchange ? new Vector2(3, 7) : new Vector2(4, 3);
                    break;
                case 4:
                    _levelModel.LevelPartCount = _isTwoPhotoExchange ? new Vector2(3, 8) : new Vector2(4, 4);
                    break;
                case 5:
                    _levelModel.LevelPartCount = _isTwoPhotoExchange ? new Vector2(4, 8) : new Vector2(5, 4);
                    break;
                case 6:
                    _levelModel.LevelPartCount = _isTwoPhotoExchange ? new Vector2(5, 9) : new Vector2(6, 6);
                    break;
            }

            // Fifteen uses its own table and overrides the result above; for example, index 4
            // gives 5x4, and indices 4 and 5 give the same size.
            if (_levelModel.LevelType == "Fifteen") {
                switch ((int) i) {
                    case 0:
                        _levelModel.LevelPartCount = new Vector2(3,2);
                        break;
                    case 1:
                        _levelModel.LevelPartCount = new Vector2(3, 3);
                        break;
                    case 2:
                        _levelModel.LevelPartCount = new Vector2(4, 3);
                        break;
                    case 3:
                        _levelModel.LevelPartCount = new Vector2(4, 4);
                        break;
                    case 4:
                        _levelModel.LevelPartCount = new Vector2(5, 4);
                        break;
                    case 5:
                        _levelModel.LevelPartCount = new Vector2(5, 4);
                        break;
                    case 6:
                        _levelModel.LevelPartCount = new Vector2(5, 5);
                        break;
                }
            }

            Text.text = _levelModel.LevelPartCount.x + "x" + _levelModel.LevelPartCount.y;
        }

        public void SetLevelType(string levelType) {
            _levelModel.LevelType = levelType;
        }

        public void SetLevelImages(string[] levelImages) {
            _levelModel.LevelImages = levelImages;
        }

        /// <summary>
        /// Picks the locale from a flag name; unknown names leave the language unchanged but still
        /// update the highlight.
        /// </summary>
        private void SetLanguage(string ln) {
            switch (ln) {
                case "ru":
                    Language.SetLang(C_Enums.Local.RU);
                    break;
                case "en":
                    Language.SetLang(C_Enums.Local.EN);
                    break;
                case "fr":
                    Language.SetLang(C_Enums.Local.FR);
                    break;
                case "pt":
                    Language.SetLang(C_Enums.Local.PT);
                    break;
                case "sp":
                    Language.SetLang(C_Enums.Local.SP);
                    break;
            }


            // The flag with sortingOrder 2 is drawn above the rest, so the selected flag shows on
            // top of the closed stack.
            for (var i = 0; i < Languages.transform.childCount; i++) {
                if (Languages.transform.GetChild(i).gameObject.name == ln) {
                    Languages.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sortingOrder = 2;
                } else {
                    Languages.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sortingOrder = 0;
                }
            }
            print(Language.GetLang());
        }

        private void SetLanguage() {
            // Matches flag names to the lower-case enum name, so flags must be named like "ru" or
            // "en".
            var ln = Language.GetLang().ToString().ToLower();

            for (var i = 0; i < Languages.transform.childCount; i++) {
                if (Languages.transform.GetChild(i).gameObject.name == ln) {
                    Languages.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sortingOrder = 2;
                } else {
                    Languages.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sortingOrder = 0;
                }
            }
        }

        private IEnumerator _GoTo(Transform obj, Vector3 pos) {

            // Eases the flag by 15 times deltaTime per frame and snaps it once within 0.01.
            while (Vector3.Distance(obj.localPosition, pos) > 0.01f) {
                obj.localPosition = Vector3.Lerp(obj.localPosition, pos, 15 * Time.deltaTime);
                yield return null;
            }
            obj.localPosition = pos;
            _onPos++;
            print(_onPos);

            // The Lock is released only after the fifth finished move; with fewer flags it stays
            // enabled, and with more the count restarts after five.
            if (_onPos != 5) {
                yield break;
            }

            _onPos = 0;
            Lock.GetComponent<Collider>().enabled = false;
        }

        /// <summary>
        /// Reads the three star digits stored under "random" + LevelType + path; a missing key
        /// gives {0, 0, 0}, and each digit is parsed on its own, for example "210" gives {2, 1, 0}.
        /// </summary>
        private int[] Stars(string path) {
            var ppPath = "random" + _levelModel.LevelType + path;

            var value = PlayerPrefs.GetString(ppPath);

            int[] stars = new int[3];

            for (int i = 0; i < stars.Length; i++) {
                if (string.IsNullOrEmpty(value)) {
                    stars[i] = 0;
                } else {
                    stars[i] = int.Parse(string.Empty + value[i]);
                }
            }

            return stars;
        }

        private void Stars() {
            print("Trolololo");
            string[] pp = {
                "BasketLevel",
                "BicycleLevel",
                "CarLevel",
                "GardenLevel",
                "OrchestraLevel",
                "PhoneLevel",
                "ProffLevel",
                "ScalesLevel",
                "ShopLevel",
                "SupermarketLevel"
            };

            int currentLev = -1;

            // Walks the tiles with the same block and digit rule as Start, but only tiles that are
            // unlocked get star plates; locked tiles keep the plate Start hid.
            for (int i = 0; i < CubGalery.transform.childCount; i++) {
                currentLev = int.Parse(CubGalery.transform.GetChild(i).name[CubGalery.transform.GetChild(i).name.Length - 1] + string.Empty) == 1 ? currentLev + 1 : currentLev;

                int value = PlayerPrefs.GetInt(pp[currentLev]) != 0 ? PlayerPrefs.GetInt(pp[currentLev]) : 1;
                if (int.Parse(CubGalery.transform.GetChild(i).name[CubGalery.transform.GetChild(i).name.Length - 1] + string.Empty) > value) {
                    continue;
                }

                var stars = Stars(CubGalery.transform.GetChild(i).GetComponent<GaleryItem>().Path);

                var plate = CubGalery.transform.GetChild(i).Find("Plashka");

                for (int j = 0; j < stars.Length; j++) {
                    // Sprite index is the star value times the slot number: a 0 always gives index
                    // 0, and a 1 in slot j gives j + 1; for example, stars {1, 0, 1} use sprites
                    // 1, 0 and 3.
                    plate.GetChild(j).gameObject.GetComponent<SpriteRenderer>().sprite = StarSprites[stars[j] * (j + 1)];
                }
            }
        }
        
        /// <summary>
        /// Parameterless action type used for the undo closures on _functionsStack.
        /// </summary>
        delegate void Function();
    }
}
