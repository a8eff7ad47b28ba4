/*
 * Runs a hexagon swap puzzle: the tiles of a picture are laid out in alternating rows and their
 * positions shuffled, and the player swaps pairs until every tile is back where the layout put it.
 * Start skips setup for a user photo; otherwise ScenInit builds the tiles, fits the picture, then
 * lays out and shuffles the board. Click picks a first and a second tile, and Swap animates the
 * exchange and then starts Win, which compares every position with _startElementPos. IsBlock on
 * both tiles keeps them from being picked while they move.
 */
using Assets.scripts.All;
using Assets.scripts.MainMenu;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.scripts.HexExchange
{
    
    class HexExchangeController : MonoBehaviour,IInit
    {
        public Sprite DarckSprite;
        public GameObject PhotoButton;
        /// <summary>
        /// Tiles in creation order; tile i's goal position is _startElementPos[i]. The array is
        /// static, so it outlives this controller.
        /// </summary>
        private static SpriteRenderer[] _partSpriteRenderers;
        private int _nm;
        /// <summary>
        /// Number of tiles in the longer rows. The tile-count switch in f_InitPart overrides it,
        /// including a value that Start copied from SelectPhoto.N.
        /// </summary>
        private int _n = 8;
        /// <summary>
        /// The tile picked by the first click, or null while no tile waits for a partner.
        /// </summary>
        private C_PuzzleElement _firstElement;
        private Vector3[] _startElementPos;
        private GameObject _father;
        public Sprite Sprite3D;

        private void f_InitPart()
        {
            _father = new GameObject();
            var texture2D = SelectPhoto.UsingImage;
            _father.AddComponent<SpriteRenderer>().sprite = Sprite.Create(
                texture2D,
                new Rect(0.0f, 0.0f, texture2D.width, texture2D.height),
                new Vector2(0.5f, 0.5f));

            _father.transform.localScale = new Vector3(_father.transform.localScale.x * 1280 / texture2D.width, _father.transform.localScale.y * 720 / texture2D.height, 1f);

            var sprites = Resources.LoadAll<Sprite>(string.Format("Galery/{0}Hex", SelectPhoto.Path));
            // This uses the same count-to-row-length mapping as the rotation puzzle: rows
            // alternate n and n-1 tiles, so 26 = 7+6+7+6. Unlisted counts leave _n unchanged.
            switch (sprites.Length)
            {
                case 3:
                    _n = 3;
                    break;
                case 7:
                    _n = 4;
                    break;
                case 9:
                    _n = 5;
                    break;
                case 17:
                    _n = 6;
                    break;
                case 30:
                    _n = 8;
                    break;
                case 26:
                    _n = 7;
                    break;
            }

            var count = sprites.Length;
            _partSpriteRenderers = new SpriteRenderer[count];
            _startElementPos = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                var gameObject = new GameObject();
                gameObject.transform.SetParent(_father.transform);
                var hexPart = gameObject.AddComponent<C_PuzzleElement>();
                hexPart.IsBox = false;
                hexPart.deg = 60;
                gameObject.name = "part" + i;
                gameObject.tag = "Image_Puzzle";

                var collider = gameObject.AddComponent<SphereCollider>();


                _partSpriteRenderers[i] = gameObject.AddComponent<SpriteRenderer>();
                _partSpriteRenderers[i].sprite = sprites[i];
                _partSpriteRenderers[i].sortingOrder = 2;
                collider.radius = _partSpriteRenderers[i].sprite.bounds.size.x / 2;

                var shadow = new GameObject("shadow");
                var darchSprite = DarckSprite;
                shadow.AddComponent<SpriteRenderer>().sprite = darchSprite;

                // The shadow is scaled by (tile width - 0.1) over the shadow sprite's width, plus
                // 0.1, then offset down-right and one unit back. It starts hidden.
                var tempK = (sprites[i].bounds.size.x - 0.1f) / darchSprite.bounds.size.x;
                shadow.transform.SetParent(gameObject.transform);
                shadow.transform.localScale = new Vector3(
                    shadow.transform.localScale.x * tempK + 0.1f,
                    shadow.transform.localScale.y * tempK + 0.1f,
                    shadow.transform.localScale.z * tempK);
                shadow.transform.position += new Vector3(0.15f, -0.15f, 1);

                shadow.SetActive(false);


                var _3d = new GameObject("3D");
                var sr3d = _3d.AddComponent<SpriteRenderer>();
                sr3d.sprite = Sprite3D;

                // The overlay scale uses the tile width over the shadow sprite's width, not over
                // the overlay's own width.
                var tempK3d = sprites[i].bounds.size.x / darchSprite.bounds.size.x;
                _3d.transform.localScale = new Vector3(_3d.transform.localScale.x * tempK3d, _3d.transform.localScale.y * tempK3d, _3d.transform.localScale.z * tempK3d);
                _3d.transform.SetParent(gameObject.transform);
                sr3d.sortingOrder = 4;
            }
        }

        private void Start()
        {
            
            if (SelectPhoto.IsPhoto)
                return;
           
                // For IsCompany the row length comes from SelectPhoto.N, but f_InitPart's switch
                // replaces it when the tile count is one of the listed ones.
                if (SelectPhoto.IsCompany)
                {
                    _n = SelectPhoto.N;
                }
                PhotoButton.SetActive(false);
            ScenInit();
        }

        public void ScenInit()
        {
            f_InitPart();
            // PhotoToScreen runs before f_GoOnPlace because f_GoOnPlace reads PhotoToScreen.k to
            // scale the tile radius.
            new PhotoToScreen(_father.GetComponent<SpriteRenderer>());
            f_GoOnPlace();

        } 


        private void Update()
        {
            Click();
        }

        private void Click()
        {
            if (!Input.GetMouseButtonDown(0)) return;
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (!Physics.Raycast(ray, out hit, 500)) return;
            if (!hit.collider.CompareTag("Image_Puzzle")) return;
            if (hit.collider.GetComponent<C_PuzzleElement>().IsBlock) return;

            // A first click selects a tile; clicking the same tile again deselects it.
            if (_firstElement == null)
            {
                _firstElement = hit.collider.GetComponent<C_PuzzleElement>();
                _firstElement.f_Select();
                return;
            }
            var second = hit.collider.GetComponent<C_PuzzleElement>();
            if (second.gameObject.Equals(_firstElement.gameObject))
            {
                _firstElement.f_UnSelect();
                _firstElement = null;
                return;
            }
            second.f_Select();


            // Both tiles are blocked before the swap so further clicks cannot pick them while they
            // move. Swap clears the flags afterwards.
            _firstElement.IsBlock = true;
            second.IsBlock = true;
            StartCoroutine(Swap(_firstElement, second));
            _firstElement = null;


        }

        private IEnumerator Win()
        {
            for (int i = 0; i < _partSpriteRenderers.Length; i++)
            {
                // Any tile away from its start position ends the check. Otherwise the
                // LevelBlockName counter is raised when HasNext is set, and after 2 s a star is
                // added and the scene named LevelBlockName loads.
                if (_partSpriteRenderers[i].gameObject.transform.position != _startElementPos[i])
                    yield break;
            }

            print("Win");

            if (SelectPhoto.HasNext)
            {
                var k = PlayerPrefs.GetInt(SelectPhoto.LevelBlockName);
                k += 1;
                PlayerPrefs.SetInt(SelectPhoto.LevelBlockName, k);
            }
            yield return new WaitForSeconds(2f);
            Sate.AddStar();
            Application.LoadLevel(SelectPhoto.LevelBlockName);
        }

        private IEnumerator Swap(C_PuzzleElement first, C_PuzzleElement second)
        {
            // The one-second pause keeps both tiles shown as selected before they move.
            yield return new WaitForSeconds(1f);
            var firstPos = first.transform.position;
            var secondPos = second.transform.position;

            // Each frame both tiles move 30% of the remaining way, so a gap of 1 shrinks to 0.7^n
            // and drops below 0.001 after 20 frames. The loop watches only the first tile.
            while (Vector3.Distance(first.transform.position, secondPos) > 0.001f)
            {
                print(1);
                first.transform.position = Vector3.Lerp(first.transform.position, secondPos, 0.3f);
                second.transform.position = Vector3.Lerp(second.transform.position, firstPos, 0.3f);
                yield return null;
            }
            // Snapping to the exact swapped positions lets Win's comparison against
            // _startElementPos match.
            first.transform.position = secondPos;
            second.transform.position = firstPos;
            first.f_UnSelect();
            second.f_UnSelect();

            StartCoroutine(Win());
            first.IsBlock = false;
            second.IsBlock = false;

        }

        public IEnumerator ButtonToPos()
        {
            // The target is 1.5 collider radii in from the left edge and from the y mirrored from
            // the bottom edge. The button lerps toward it at 5 × deltaTime per frame until its x
            // is within 0.01, then it is scaled to 1.5.
            var left = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
            var top = -Camera.main.ScreenToWorldPoint(Vector3.zero).y;
            var radius = PhotoButton.GetComponent<SphereCollider>().radius * 1.5f;
            var targetPos = new Vector3(left + radius, top - radius, -2);

            while (Mathf.Abs(PhotoButton.transform.position.x - targetPos.x) > 0.01f)
            {
                PhotoButton.transform.position = Vector3.Lerp(PhotoButton.transform.position, targetPos, 5f * Time.deltaTime);
                yield return null;
            }
            PhotoButton.transform.localScale = new Vector3(1.5f, 1.5f);
        }

        private void f_GoOnPlace()
        {
            // r is the collider radius, half the unscaled tile width, times PhotoToScreen.k.
            // Columns step 2r, and rows step 0.75 × d, where d = 4r/√3.
            var r = _partSpriteRenderers[0].gameObject.GetComponent<SphereCollider>().radius;
            r *= MainMenu.PhotoToScreen.k;
            var h = r * 2 / Mathf.Sqrt(3);
            var a = 2 * h;
            var d = a;
            var width = r * 2;
            var height = d;
            print(width + " " + height);
            // Centres the longer row: _n × r - r is half the row's span minus half a tile, so 8
            // tiles with r 0.5 start at x -3.5.
            var k = _n * r - r;
            var _height2 = _partSpriteRenderers.Length / _n * (float)(d * 0.75 / 2);
            Vector3 v3 = new Vector3(-k, _height2);
            int j = -1;
            int k2 = -1;
            // Odd rows hold _n - 1 tiles shifted right by r, and each placed position is recorded
            // as that tile's goal.
            do
            {
                int countInLiane;
                float delta = 0;

                k2++;
                if (k2 % 2 == 0)
                {
                    countInLiane = this._n;
                }
                else
                {
                    countInLiane = this._n - 1;
                    delta = r;
                }

                for (int i = 0; i < countInLiane; i++)
                {
                    j++;
                    if (this._n != 3)
                    {
                        _partSpriteRenderers[j].transform.position = new Vector3(i * width + delta + v3.x, -k2 * (0.75f * height) + v3.y);
                    }
                    else
                    {
                        _partSpriteRenderers[j].transform.position = new Vector3(i * width + delta + v3.x, 0);
                    }
                    _startElementPos[j] = _partSpriteRenderers[j].transform.position;
                }
            } while (_partSpriteRenderers[j] != _partSpriteRenderers.Last());

            // Shuffles by swapping each tile's position with that of a random tile, which may be
            // itself. The whole pass repeats until at least one tile is off its goal, so the board
            // never starts solved.
            while (true)
            {
                print("Rotate");

                for (int i = 0; i < _partSpriteRenderers.Length; ++i)
                {
                    var oldPos = _partSpriteRenderers[i].gameObject.transform.position;
                    var randInt = UnityEngine.Random.Range(0, _partSpriteRenderers.Length);
                    _partSpriteRenderers[i].gameObject.transform.position =
                        _partSpriteRenderers[randInt].gameObject.transform.position;
                    _partSpriteRenderers[randInt].gameObject.transform.position = oldPos;
                }
                for (int i = 0; i < _partSpriteRenderers.Length; i++)
                {
                    if (_partSpriteRenderers[i].gameObject.transform.position != _startElementPos[i])
                    {
                        print("Accept");
                        return;
                    }
                }

            }
        }

        private void OnDestroy()
        {
            // Resets C_Split's static corrections and the IsCompany flag for the next scene.
            C_Split.XCorection = 0;
            C_Split.YCorection = 0;
            C_Split.Delta = 0;
            SelectPhoto.IsCompany = false;
        }

    }
}
