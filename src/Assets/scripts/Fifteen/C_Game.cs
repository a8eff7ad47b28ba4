/*
 * Runs a sliding-tile puzzle on a picture. Start picks the grid size and calls ScenInit, which
 * slices the image through C_Split, reshuffles until the deal is unsolved yet solvable, and turns
 * the last tile into the blank. Each mouse press is raycast: if the hit tile is next to the blank,
 * the blank jumps to it at once while GoTo eases the tile into the blank's old place and then
 * calls f_Win. A win reveals the blank, stops input and unlocks the next level block in
 * PlayerPrefs; two seconds later it adds a star and loads a scene. OnDestroy clears the shared
 * C_Split and menu values.
 */
using System.Collections;
using System.Linq;
using Assets.scripts.All;
using UnityEngine;

namespace Assets.scripts.Fifteen
{
    public class C_Game : MonoBehaviour, IInit
    {
        private Ray m_ray;
        private RaycastHit m_RaycastHit;

        public Texture2D sp;
        /// <summary>
        /// Tile count, set in ScenInit from n and m.
        /// </summary>
        private static int nm;
        private static int n = 2;
        private static int m = 2;
        private static float delta = 0.1f;
        /// <summary>
        /// Tiles in slice order. The shuffle swaps their positions, not the entries, so a_sr[i]
        /// always pairs with m_toWin[i].
        /// </summary>
        private static SpriteRenderer[] a_sr;
        private static SpriteRenderer m_empty;
        private C_PuzzleElement m_temp;
        private C_PuzzleElement m_image;
        /// <summary>
        /// m_toWin[i] is where a_sr[i] sits on a solved board, and m_toStart[i] is the target
        /// MoveToCenter steps toward. C_Split.slice fills both.
        /// </summary>
        private static Vector3[] m_toWin;
        private static Vector3[] m_toStart;
        private float m_radius;
        public GameObject photoButton;
        /// <summary>
        /// Static input gate: f_Win clears it and OnDestroy sets it again.
        /// </summary>
        private static bool _go = true;


        /// <summary>
        /// n and m must already be set, as Start does. Every static array is reallocated on each
        /// call.
        /// </summary>
        void IInit.ScenInit()
        {
            nm = n * m;
            a_sr = new SpriteRenderer[nm];
            m_toWin = new Vector3[nm];
            m_toStart = new Vector3[nm];

            print("INIT");
            if (MainMenu.SelectPhoto.UsingImage != null)
                sp = MainMenu.SelectPhoto.UsingImage;
            // Delta is set before slicing, and OnDestroy resets it to 0.
            C_Split.Delta = delta;
            C_Split.slice(sp, n, m, a_sr, m_toWin, m_toStart, true);

            // Reshuffles positions while every tile still sits on its solved position, so the
            // board never starts solved, or while the sliding moves cannot solve it.
            while (!a_sr.Where((t, i) => t.gameObject.transform.position != m_toWin[i]).Any() || !f_Solvable())
            {
                System.Random rn = new System.Random();
                for (int j = a_sr.Length - 1; j >= 0; j--)
                {
                    // Next(j) yields 0 to j-1.
                    int rand = rn.Next(j);
                    Debug.Log(rand);
                    Vector3 t = a_sr[j].gameObject.transform.position;
                    a_sr[j].gameObject.transform.position = a_sr[rand].gameObject.transform.position;
                    a_sr[rand].gameObject.transform.position = t;
                }
            }
            // The last tile becomes the blank, which is the tile f_Solvable treats as empty.
            Emty();
        }


        IEnumerator IInit.ButtonToPos()
        {
            // m_left is the world x of the screen's bottom-left corner, and m_top is that corner's
            // y negated.
            float m_left = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
            float m_top = -Camera.main.ScreenToWorldPoint(Vector3.zero).y;
            float radius = photoButton.GetComponent<SphereCollider>().radius*1.5f;

            Vector3 targetPos = new Vector3(m_left + radius, m_top - radius, -2);
            // Only x is tested, easing by 5·deltaTime each frame. Once x is within 0.01, the
            // button is scaled to 1.5.
            while (Mathf.Abs(photoButton.transform.position.x - targetPos.x) > 0.01f)
            {
                photoButton.transform.position = Vector3.Lerp(photoButton.transform.position, targetPos, 5f*Time.deltaTime);
                yield return null;
            }
            photoButton.transform.localScale=new Vector3(1.5f,1.5f);
        }

        private void Start()
        {
            // With IsPhoto set, nothing is built here. n and m are static and OnDestroy leaves
            // them, so a size taken from IsCompany carries into later loads.
            if (!MainMenu.SelectPhoto.IsPhoto)
            {
                if (MainMenu.SelectPhoto.IsCompany)
                {
                    n = MainMenu.SelectPhoto.N;
                    m = MainMenu.SelectPhoto.M;
                }
                photoButton.SetActive(false);
                ((IInit)this).ScenInit();
            }
        }

        private void Update()
        {
            // _go is false after a win, so clicks stop.
            if (_go)
                f_Click();
        }

        /// <summary>
        /// A slide swaps the empty slot with a neighbour, which flips both the parity of the
        /// tiles' order and that of the empty slot's distance from its home (the last slot), so
        /// only a deal where the two agree can be solved.
        /// </summary>
        private static bool f_Solvable()
        {
            int[] slot = a_sr.Select(t => System.Array.IndexOf(m_toWin, t.gameObject.transform.position)).ToArray();
            int parity = 0;
            for (int i = 0; i < nm; i++)
                for (int j = i + 1; j < nm; j++)
                    if (slot[i] > slot[j]) parity++;
            // Slots go column by column, m to a column.
            int empty = slot[nm - 1];
            // For a 2 by 2 grid, slot {1,0,2,3} has one inversion with the blank at home, so
            // parity 1 is refused. Slot {0,1,3,2} has one inversion with the blank at slot 2, one
            // step from slot 3, so parity 2 is accepted.
            parity += Mathf.Abs(empty / m - (nm - 1) / m) + Mathf.Abs(empty % m - (nm - 1) % m);
            return parity % 2 == 0;
        }

        private void Emty()
        {
            m_empty = a_sr[a_sr.Length - 1];
            // m_radius is the larger side plus 0.11. If tiles are spaced one side plus the 0.1
            // delta apart, a neighbour falls inside it and a tile two steps away does not.
            m_radius = m_empty.GetComponent<Collider>().bounds.size.y > m_empty.GetComponent<Collider>().bounds.size.x
                ? m_empty.GetComponent<Collider>().bounds.size.y
                : m_empty.GetComponent<Collider>().bounds.size.x;
            m_radius += 0.11f;
            // Color clamps to 0..1, so this is opaque black. The new tag makes later raycasts on
            // the blank fail the "Image_Puzzle" check.
            m_empty.color = new Color(0, 0, 0, 255);
            m_empty.tag = "Empty";
            m_image = m_empty.gameObject.GetComponent<C_PuzzleElement>();
        }

        private void f_Swap()
        {
            Vector3 m_posOnStart = m_image.transform.position;
            m_image.transform.position = m_temp.transform.position;
            StartCoroutine(GoTo(m_posOnStart, m_temp));
        }

        public bool f_Win()
        {
            if (a_sr.Where((t, i) => t.gameObject.transform.position != m_toWin[i]).Any())
                return false;
            // Clamped to opaque white, which shows the blank's piece again.
            m_empty.color = new Color(255, 255, 255, 255);
            _go = false;
            // MoveToCenter runs once, so each tile moves at most one unit toward m_toStart.
            MoveToCenter();
            if (MainMenu.SelectPhoto.HasNext)
            {
                // GetInt yields 0 for a missing key, so the first win stores 1.
                int block = PlayerPrefs.GetInt(MainMenu.SelectPhoto.LevelBlockName);
                block++;
                PlayerPrefs.SetInt(MainMenu.SelectPhoto.LevelBlockName, block);
            }
            StartCoroutine(_Win());
            return true;
        }

        private IEnumerator _Win()
        {
            yield return new WaitForSeconds(2.0f);
            MainMenu.Sate.AddStar();
            Application.LoadLevel(MainMenu.SelectPhoto.LevelBlockName);
        }

        public IEnumerator GoTo(Vector3 m_posOnStart, C_PuzzleElement m_temp)
        {
            // Each frame closes 10·deltaTime of the remaining gap until within 0.1, then snaps,
            // unselects and checks for a win.
            while (Mathf.Abs(Vector3.Distance(m_posOnStart, m_temp.gameObject.transform.position)) > 0.1f)
            {
                m_temp.gameObject.transform.position =
                    Vector3.Lerp(m_temp.gameObject.transform.position, m_posOnStart, Time.deltaTime * 10f);
                yield return null;
            }
            m_temp.gameObject.transform.position = m_posOnStart;
            m_temp.f_UnSelect();
            print(f_Win());
        }

        private bool f_Check()
        {
            // A tile qualifies if it lies within m_radius on both axes and shares exactly one
            // coordinate with the empty slot, so diagonal tiles are refused. The coordinates are
            // compared approximately: a select and unselect (x - 0.1 + 0.1) can move one by a bit.
            if (Mathf.Abs(m_empty.transform.position.x - m_temp.transform.position.x) < m_radius)
                if (Mathf.Abs(m_empty.transform.position.y - m_temp.transform.position.y) < m_radius)
                    if ((Mathf.Approximately(m_empty.transform.position.x, m_temp.transform.position.x) &&
                         !Mathf.Approximately(m_empty.transform.position.y, m_temp.transform.position.y)) ||
                        (Mathf.Approximately(m_empty.transform.position.y, m_temp.transform.position.y) &&
                         !Mathf.Approximately(m_empty.transform.position.x, m_temp.transform.position.x)))
                        return true;
            return false;
        }

        private void f_Click()
        {
            if (Input.GetMouseButtonDown(0))
            {
                m_ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (!Physics.Raycast(m_ray, out m_RaycastHit, 500)) return;
                if (!m_RaycastHit.collider.CompareTag("Image_Puzzle")) return;
                m_temp = m_RaycastHit.collider.GetComponent<C_PuzzleElement>();
                // Both pieces are raised by (-0.1, +0.1, -2). The blank takes the tile's raised
                // spot and is unselected at once, landing on the tile's old spot. The tile heads
                // to the blank's raised spot, and GoTo's f_UnSelect drops it onto the blank's old
                // spot.
                if (f_Check())
                {
                    m_temp.f_Select();
                    m_image.f_Select();
                    f_Swap();
                    m_image.f_UnSelect();
                }
                // GoTo holds its own reference to the tile, so clearing the field does not stop
                // the animation.
                m_temp = null;
            }
        }

        private static void MoveToCenter()
        {
            for (int i = 0; i < m_toStart.Length; i++)
            {
                a_sr[i].gameObject.transform.position =
                    Vector3.MoveTowards(a_sr[i].gameObject.transform.position, m_toStart[i], 1f);
            }
        }

        private void OnDestroy()
        {
            // Static and menu values outlive the scene, so they are cleared here and input is
            // re-enabled for the next load.
            C_Split.XCorection = 0f;
            C_Split.YCorection = 0f;
            C_Split.Delta = 0f;
            MainMenu.SelectPhoto.HasNext = false;
            MainMenu.SelectPhoto.LevelBlockName = null;
            MainMenu.SelectPhoto.IsCompany = false;
            _go = true;
        }
    }
}
