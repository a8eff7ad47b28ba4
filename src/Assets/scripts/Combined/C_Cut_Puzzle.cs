/*
 * Runs a picture puzzle in which the player swaps pieces to solve it. The chosen texture is cut
 * into an n by m grid of sprite pieces, shuffled, and laid out centred on the origin. The player
 * taps two pieces to exchange their places. Update reads clicks through f_Key_Control, which also
 * handles the exit, next and decorative buttons. Once two names are in l_ray, Foo waits a second
 * and calls f_swap, which updates the static slot dictionaries, checks for a win and sets access
 * so Update glides both pieces to each other's spots. Because the dictionaries and grid size are
 * static, ScenInit rebuilds the dictionaries before every slice.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AdmobAd;
using Assets.scripts.All;
using Assets.scripts.MainMenu;
using Assets.scripts.MainMenu.Map;
using DG.Tweening;

namespace Assets.scripts.Combined
{
	public class C_Cut_Puzzle:MonoBehaviour, IInit
	{

		public GameObject prefabEfectsFinish2;//efekty v konce igri dla rezirania po risunku
		public Texture2D heightmap;//risynok
		private int height;//visota
		private int width;//shyrota
		public List<GameObject> gmo_l=new List<GameObject>();
		public GameObject ms_Prefab;//risynok


		private RaycastHit hit;

		/// <summary>
		/// Names of the currently picked pieces, at most two. These names are the keys for
		/// GameObject.Find and the dictionary lookups, so each piece needs a unique name.
		/// </summary>
		private List<string> l_ray=new List<string>();

		private bool selected;
		private SpriteRenderer[] sp;
		private int count_r=0;
		private int count=0;
		private int count1=0;


		//menu f smooth

		public float	smoothing_menu;//skorost peredvizeniya obekta

		/// <summary>
		/// True while the last swapped pair is gliding. Clicks on pieces are ignored until
		/// f_Go_Right and f_Go_Left have set b1 and b2 and Update clears it.
		/// </summary>
		bool access=false;
		private GameObject g1;
		private GameObject g2;
		/// <summary>
		/// pos1 and pos2 are the start spots of g1 and g2, captured in f_swap. g1 travels to pos2
		/// and g2 travels to pos1.
		/// </summary>
		private	Vector3 pos1;
		private	Vector3 pos2;
		public ParticleSystem p_s;
		/// <summary>
		/// False while Foo is waiting, so Update starts only one swap coroutine for a given pair.
		/// </summary>
		private bool _make=true;
		public GameObject photoButton;

		private GameObject obEfects2;
		/// <summary>
		/// Set once the layout is solved; it blocks any further picking in f_Key_Control.
		/// </summary>
		private bool win=false;
		/// <summary>
		/// audio dla puzzle rectangle
		/// </summary>
		public List<AudioClip> ml_AudioClips=new List<AudioClip>();
		public GameObject ml_Particle1;
		public GameObject mv_fon_melody;
		//obekty s galerei
		public List<GameObject> ml_prefabs_image=new List<GameObject>();
		public GameObject mv_button;
		public AudioSource mv_audio;
		/// <summary>
		/// Index into ml_prefabs_image used by the next button. It is static, so it keeps its value
		/// across scene loads; exit and Escape reset it to 0.
		/// </summary>
		public static int mv_current_level=0;
		private bool b1=false;
		private bool b2=false;
		//n-strok, m-stolbcov

		private static int n=4;
		/// <summary>
		/// Together with n above, this is the grid size: n pieces along x and m along y, as laid
		/// out in Butcher.slice. Both are static and OnDestroy does not reset them, so a size taken
		/// from SelectPhoto stays for later loads until it is overwritten.
		/// </summary>
		private static int m=4;
		private static int nm=0;

		//Словарь для детекции соответствия элементов
		//		name_pos<номер картинки в правильном порядке, имя этой картинки>
		public static Dictionary<int,string> name_pos=new Dictionary<int,string>();
		//		non_name_pos<номер перемешанной картинки, имя этой картинки>
		public static Dictionary<int,string> not_name_pos=new Dictionary<int,string>();

		/// <summary>
		/// Rebuilds the puzzle. nm and both fresh dictionaries must exist before slicing, because
		/// Butcher.slice writes into them and f_swap compares them entry by entry. Pieces from an
		/// earlier slice are destroyed first, and SelectPhoto.UsingImage, when set, replaces the
		/// inspector texture.
		/// </summary>
		public void ScenInit ()
		{
			nm = n*m;
			print("INIT");
			print(nm);
			name_pos=new Dictionary<int,string>();
			not_name_pos=new Dictionary<int,string>();
			
			if (sp != null)
			{
				for (int i=0; i<sp.Length; i++)
				{  
					Destroy(sp[i].gameObject);
				}
			}
			if (SelectPhoto.UsingImage!=null)
			{
				heightmap=SelectPhoto.UsingImage;
			}
			height=heightmap.height;
			width=heightmap.width;
			// Butcher.slice fills this array with the pieces in shuffled order, so it needs
			// exactly n*m slots.
			sp = new SpriteRenderer[nm];
			//Разрезание текстуры на части
			Butcher.slice (heightmap,n,m,sp);
		
		}

		/// <summary>
		/// Coroutine that eases photoButton toward the top-left corner, inset by 1.5 times its
		/// collider radius. m_top negates the world y of the screen's bottom-left, which equals the
		/// top edge when the view is centred on y = 0. Each frame covers 5*deltaTime of the
		/// remaining gap, for example 10% at 50 fps. The loop ends when x is within 0.01, and then
		/// the button is enlarged.
		/// </summary>
		public IEnumerator ButtonToPos ()
		{
			float m_left = Camera.main.ScreenToWorldPoint (Vector3.zero).x;
			float m_top = -Camera.main.ScreenToWorldPoint (Vector3.zero).y;

			float radius = photoButton.GetComponent<SphereCollider> ().radius * 1.5f;
			
			

			Vector3 targetPos = new Vector3 (m_left + radius, m_top - radius, -2f);

			while (Mathf.Abs (photoButton.transform.position.x - targetPos.x) > 0.01f) {
				photoButton.transform.position = Vector3.Lerp (photoButton.transform.position, targetPos, 5f * Time.deltaTime);

				yield return null;
			}

			photoButton.transform.localScale = new Vector3 (1.5f, 1.5f);
		}
		private void Start ()
		{
		
			SoundController.Instance.f_PlaySound (new int[]{22,23,24,25},false,0f);
			SoundController.Instance.f_PlaySound (new int[]{22,23,24,25},true,10f);
			//kol-vo otkritih risynkov v galere
			for (int g=0; g<PlayerPrefs.GetInt("PuzzleLevelsOpen"); g++) {
				// Marks the first PuzzleLevelsOpen gallery items as openable; the stored count
				// must not exceed ml_prefabs_image.Count.
				ml_prefabs_image[g].gameObject.GetComponent<GaleryItem>().canOpen=true;
			}
			mv_button.gameObject.SetActive(false);

			//bottom banner
			ManagerGoogle.Instance.RepositionBanner (AdLayout.Bottom_Centered);

			/**GoogleAnalitics screens start**/
			GoogleAnalytics.Instance.LogScreen("puzzle_rectangle");
			
			// Integer Random.Range excludes 4, so one of the first four AudioSources on
			// mv_fon_melody plays; the object needs at least four of them.
			int ix = UnityEngine.Random.Range(0,4);
			mv_fon_melody.GetComponents<AudioSource>()[ix].Play();
			if (!SelectPhoto.IsPhoto) {
				// SelectPhoto.N and M must be applied before ScenInit, because nm and the layout
				// are computed from n and m.
				if (SelectPhoto.IsCompany) {
					n = SelectPhoto.N;
					m = SelectPhoto.M;
				}
				ScenInit ();
			}
		}


		private void f_InitPart() 
		{
			for (int i = 0; i < nm; i++) {  
				GameObject go = Instantiate(ms_Prefab, new Vector3 (0f, 0f, 0f), Quaternion.identity) as GameObject;
				go.AddComponent<BoxCollider>();
				go.tag="Image_Puzzle";
			sp[i] =go.GetComponent<SpriteRenderer>();
				sp[i].name = "part"+i;
				//добавляем в имен-позишнз
				name_pos.Add(i, sp[i].name);
				
			}
			
		}

		private void Update()
		{
			f_Key_Control();

			// Waits for a second pick. _make stops a new Foo from starting on each frame of the
			// one-second wait.
			if (l_ray.Count == 2&_make)
			{
				StartCoroutine(Foo());
			}
			// Both pieces have arrived, so movement stops and picking is accepted again.
			if (b1 & b2) {
				b1=false;
				b2=false;
				access=false;
			}
			//sdvigaet obekti
			if(access==true)
			{
				f_Go_Right(g1);
				f_Go_Left(g2);
			}
			
			
		}//update()
		

		
		private void f_Key_Control()
		{
			// GetKey is true on every frame the key is held, not only on the first press.
			if (Input.GetKey(KeyCode.Escape))
			{
				mv_current_level = 0;

				ManagerGoogle.Instance.ShowFullscreenBanner();
				Application.LoadLevel("ChoiseMenu");
				
			}
			if (Input.GetMouseButtonDown(0))
			{


				
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				
				// First pass, for buttons within 500 units. Only the animeb branch returns early;
				// after exit or next, the piece handling below still runs a second, unlimited
				// raycast.
				if (Physics.Raycast (ray,out hit,500)) {
					if (hit.collider.gameObject.tag == "exit") {
						mv_current_level=0;

						ManagerGoogle.Instance.ShowFullscreenBanner();
						hit.collider.gameObject.GetComponent<AudioSource>().Play();
						Application.LoadLevel("ChoiseMenu");
					}
					if (hit.collider.gameObject.tag == "next") {
						mv_button.gameObject.SetActive(true);
						hit.collider.gameObject.GetComponent<AudioSource>().Play();
						
						// Advances only if a next gallery item exists and is unlocked, otherwise
						// wraps to the first item. Either way a Level is built from that item and
						// its c_Rotate1 coroutine is started on this component.
						if(mv_current_level+1 < ml_prefabs_image.Count && ml_prefabs_image[mv_current_level+1].gameObject.GetComponent<GaleryItem> ().canOpen)
						{
							mv_current_level++;
							
							Level level=new Level(0,0,
							                      "combined",ml_prefabs_image[mv_current_level].gameObject.GetComponent<GaleryItem> ().Path,
							                      ml_prefabs_image[mv_current_level].gameObject.GetComponent<GaleryItem> ().Path2,
							                      new Vector2(ml_prefabs_image[mv_current_level].gameObject.GetComponent<GaleryItem> ().m,
							            ml_prefabs_image[mv_current_level].gameObject.GetComponent<GaleryItem> ().n));


							StartCoroutine(level.c_Rotate1("combined"));

						}
						else
						{
							mv_current_level=0;
							Level level=new Level(0,0,
							                      "combined",ml_prefabs_image[mv_current_level].gameObject.GetComponent<GaleryItem> ().Path,
							                      ml_prefabs_image[mv_current_level].gameObject.GetComponent<GaleryItem> ().Path2,
							                      new Vector2(ml_prefabs_image[mv_current_level].gameObject.GetComponent<GaleryItem> ().m,
							            ml_prefabs_image[mv_current_level].gameObject.GetComponent<GaleryItem> ().n));

							StartCoroutine(level.c_Rotate1("combined"));

						}
						
					}
					if (hit.collider.gameObject.tag == "animeb") {
						// Integer Random.Range excludes its top, so clip 3, 4 or 5 is chosen.
						mv_audio.clip=ml_AudioClips[UnityEngine.Random.Range(3,6)];
						mv_audio.Play();
						// Each child particle system is stopped, the parent is moved to the
						// clicked object, and the child is restarted, so the burst replays at the
						// new spot.
						for (int i=0; i<ml_Particle1.transform.GetChildCount(); i++) {
							ml_Particle1.transform.GetChild(i).GetComponent<ParticleSystem>().Stop();
							ml_Particle1.transform.position=hit.collider.gameObject.transform.position;
							ml_Particle1.transform.GetChild(i).GetComponent<ParticleSystem>().Play();
							print("azaza");
						}
						
						
						
						
						// The decorative object is destroyed and the method returns, so this click
						// never also picks a piece.
						Destroy(hit.collider.gameObject);
						return;
					}
					
					
				}
				
				
				
				
				// Second pass: only objects tagged Image_Puzzle count, and nothing is picked while
				// a pair is still moving.
				if (!Physics.Raycast (ray,out hit,Mathf.Infinity))
					return;
				
				if (!hit.collider.CompareTag("Image_Puzzle"))
					return;
				
				if (access == true)
					return;
				
				// Adds a new piece while fewer than two are picked and the game is not won, and
				// raises its sorting order above the rest.
				if (l_ray.Count < 2 && l_ray.Contains(hit.collider.gameObject.name) == false && !win)
				{
					l_ray.Add(hit.collider.gameObject.name);
					mv_audio.clip=ml_AudioClips[0];
					mv_audio.Play();
					hit.collider.gameObject.GetComponent<C_PuzzleElement>().f_Select();
					hit.collider.gameObject.GetComponent<SpriteRenderer>().sortingOrder=2;
				}
				else if (l_ray.Contains(hit.collider.gameObject.name) == true && !win)
				{
					// A pick can be undone only while it is the sole selection; once two are
					// picked, the swap is already pending.
					if (l_ray.Count == 2)
						return;
					l_ray.Remove(hit.collider.gameObject.name);

					mv_audio.clip=ml_AudioClips[0];
					mv_audio.Play();
					hit.collider.gameObject.GetComponent<C_PuzzleElement>().f_UnSelect();
					hit.collider.gameObject.GetComponent<SpriteRenderer>().sortingOrder=0;
					
				}
				
			}
		}

		//смена назв два элемента в их словарях или в одном их словаре
		private void f_swap()
		{
			//выбранные элементы
			string s1 = l_ray[0];
			// Foo calls this after its wait, and picks cannot change while two are held, so l_ray
			// has exactly two names here.
			string s2 = l_ray[1];

			//sourse_pos- sourse позиция первого элемента
			int sourse_pos_selected1=0;
			//sourse_pos- sourse позиция второго элемента
			int location_pos_selected2=0;

			//визуальные-игравые предметы - исходные, выбранные
			g1 = GameObject.Find(s1);
			// GameObject.Find returns only active objects, and the first match if names repeat.
			g2 = GameObject.Find(s2);
			//опреленеие мест элементов, их остановок в перемешанном варианте
			foreach (var item in not_name_pos)
			{
				// not_name_pos entries were added slot by slot in layout order. Matching a picked
				// name finds that piece's current slot entry; its key is only a handle into the
				// dictionary.
				if(s1==(item.Value))//bingo,name of element=name of key-значения not_start_position
				{
					sourse_pos_selected1=item.Key;//place of first selected element
				}
				if(s2==(item.Value))
				{
					location_pos_selected2=item.Key;
				}
				
			}
			
			string sourse_pos = not_name_pos[sourse_pos_selected1];
			string location_pos=not_name_pos[location_pos_selected2];

			
			// Exchanging the two values moves the names between their slot entries without
			// changing entry order. For example, slots holding A,B,C with A and B picked become
			// B,A,C.
			not_name_pos[sourse_pos_selected1]=location_pos;
			not_name_pos[location_pos_selected2]=sourse_pos;
			int cord=0;
			
			List<string> s_nam =new List<string> ();
			s_nam.AddRange(not_name_pos.Values);
			List<string> n_s_nam =new List<string> ();
			n_s_nam.AddRange(name_pos.Values);
			// Counts the slots whose name matches the correct order. This relies on both Values
			// lists coming out in entry order: name_pos by original index and not_name_pos by
			// layout slot. A match sound or the miss sound plays for each slot.
			for (int i=0; i<s_nam.Count; i++) {
				if (s_nam[i]==n_s_nam[i])
				{
					cord++;
					SoundController.Instance.f_PlaySoundAtRange(36,42);
				}
				else{
					SoundController.Instance.f_PlaySound(new []{43},false);
				}
			}
			mv_audio.clip=ml_AudioClips[1];
			mv_audio.Play();
			// Solved means all nm slots are correct; on a 4 by 4 grid, cord must reach 16.
			if(cord==nm){
				win=true;
				print("Winner");
				
				/**СОБИТИЕ ЛЕВЕЛА ПАЗЛ ЗВЕЗДЫ**/
				//передача звезды на баланс
				if(SelectPhoto.HasNext)
				{
					// A finished level is counted under the block's PlayerPrefs key only when
					// SelectPhoto.HasNext is set.
					int completeLevelsCount = PlayerPrefs.GetInt(SelectPhoto.LevelBlockName);
					completeLevelsCount++;
					PlayerPrefs.SetInt(SelectPhoto.LevelBlockName, completeLevelsCount);
					
				}
				foreach (GameObject bor in gmo_l) {
					bor.GetComponent<BoxCollider>().enabled=false;
				}
				_Win();
				
			}
			
			
			s_nam.Clear();
			n_s_nam.Clear();
			
			//запомнить позиции двух выбранных объектов в визуальных объектах
			pos1 = g1.transform.position;
			// Positions are read after the dictionary swap and before any movement. This also runs
			// after a win, so the last pair still slides into place.
			pos2 = g2.transform.position;
			
			access=true;
			
			// Emptying the list lets new picks in once access is cleared.
			l_ray.Clear();
		}
		/// <summary>
		/// Plays the win clip, adds a star through Sate.AddStar and spawns the finish effect at y
		/// -6.5. It then reveals mv_button by tweening its scale from zero back to its inspector
		/// scale over 0.5 s, followed by a punch.
		/// </summary>
		private void _Win() {
			mv_audio.clip=ml_AudioClips[2];
			mv_audio.Play();

			Sate.AddStar();
			/***Инстациирование эффектов выигрыша***/
			obEfects2=Instantiate(prefabEfectsFinish2, new Vector3(prefabEfectsFinish2.transform.localPosition.x,-6.5f,-7), Quaternion.identity) as GameObject;
			
			
			mv_button.gameObject.SetActive(true);
			
			
			Vector3 scale=mv_button.transform.localScale;
			mv_button.transform.localScale=Vector3.zero;
			mv_button.transform.DOScale(scale,0.5f).OnComplete(()=>{
				mv_button.transform.DOPunchScale(new Vector3(0.1f,0.1f,0.1f),0.5f,10);
			});
			
		}

		IEnumerator Foo()
		{
			// The one-second pause leaves both picks visible before they move; _make stays false
			// throughout.
			_make = false;
			
			yield return new WaitForSeconds(1f);


			f_swap();
			_make = true;
		}
		
		//два false позиций у элементов в игре не обязательно
		public void f_Go_Right(GameObject obj)
		{
			
			if (!obj) {
				return;
				
			}
			// Eases g1 toward pos2 by smoothing_menu*deltaTime of the gap each frame, for example
			// 8*0.02 = 16%, so it never lands exactly. Once it is under 0.05 units it is snapped,
			// unselected and lowered to sorting order 0, and b1 reports that this half is done.
			obj.transform.position = Vector3.Lerp(obj.transform.position, pos2, smoothing_menu*Time.deltaTime);
				
				if((Vector3.Distance(obj.transform.position,pos2) < 0.05f))
				{
					obj.transform.position = pos2;
					
					count=0;

					g1.GetComponent<C_PuzzleElement>().f_UnSelect();
					g1.gameObject.GetComponent<SpriteRenderer>().sortingOrder=0;
					b1=true;
				
			}
		}
		
		
		
		public void f_Go_Left(GameObject obj)
		{
			
			if (!obj) {
				
				return;
			}

			// Mirror of f_Go_Right for g2 heading to pos1; b2 reports its arrival.
			obj.transform.position = Vector3.Lerp(obj.transform.position, pos1, smoothing_menu*Time.deltaTime);	
			if((Vector3.Distance(obj.transform.position,pos1) < 0.05f)){
					obj.transform.position = pos1;

					count=0;

					g2.GetComponent<C_PuzzleElement>().f_UnSelect();
					g2.gameObject.GetComponent<SpriteRenderer>().sortingOrder=0;
					
					b2=true;
				
			}
			
		}
		/// <summary>
		/// Clears the static C_Split offsets and SelectPhoto flags so they do not carry into the
		/// next load; n, m and mv_current_level keep their values.
		/// </summary>
		void OnDestroy()
		{
			C_Split.XCorection = 0f;
			C_Split.YCorection = 0f;
			C_Split.Delta = 0f;
			SelectPhoto.HasNext= false;
			SelectPhoto.LevelBlockName=null;
			SelectPhoto.IsCompany=false;
		}
		private void eh()
		{
			mv_button.transform.DOPunchScale(new Vector3(0.1f,0.1f,0.1f),0.5f,10);
		}
		
	}
	//разрезалка
	class Butcher: MonoBehaviour
	{
		/// <summary>
		/// Splits the texture into n*m pieces through SplitTexture and records each name under its
		/// original index in name_pos. It then shuffles the array and lays the pieces out on a grid
		/// centred on the origin, recording each one in not_name_pos in layout order.
		/// </summary>
		public static void slice(Texture2D texture,int n,int m, SpriteRenderer[] sprite)
		{

			
			int z = 0;
			
			
			
			SplitTexture s=new SplitTexture();
			
			Array.ForEach(s.Texture2DSplit(texture,new Vector2(n,m),null),
			              el =>{ 
				sprite[z] = el.GetComponent<SpriteRenderer>();
				C_Cut_Puzzle.name_pos[z] = el.name;
				z++;
			});
			// c keeps the unshuffled order so each placed piece's original index can be found.
			SpriteRenderer[] c = new SpriteRenderer[n*m];
			for (int i = 0; i < c.Length; i++) {
				c[i] = sprite[i];
			}
			
			System.Random rand = new System.Random ();
			// rand.Next(i) picks j strictly below i (0 when i is 0), so every piece is swapped
			// with an earlier one. The result is a single cycle: with two or more pieces, none
			// stays at its original index.
			for (int i = sprite.Length - 1; i >= 0 ; i--) {
				int j = rand.Next(i);
				SpriteRenderer tmp =sprite[i];
				sprite[i] = sprite[j];
				sprite[j] = tmp;
			}
			
			
			
			// cor is the gap between pieces. All pieces are sized from sprite[0]'s collider.
			float cor = C_Split.Delta;
			print("eD = " + cor);

			float _tmp_y;
			// The start y centres the m pieces of a column on 0. With height 1 and gap 0, m = 4
			// gives -2 + 0.5 = -1.5, so pieces sit at -1.5, -0.5, 0.5 and 1.5; m = 3 gives -1, so
			// -1, 0 and 1. The x start works the same way with n.
			if (m % 2 == 0) {
				_tmp_y = (sprite[0].gameObject.GetComponent<Collider>().bounds.size.y + cor) * (m / 2) * -1f + (sprite[0].gameObject.GetComponent<Collider>().bounds.size.y / 2f);
			}  else {
				_tmp_y = (sprite[0].gameObject.GetComponent<Collider>().bounds.size.y + cor) * (m / 2) * -1f;
			}
			float _tmp_x;
			if (n % 2 == 0) {
				_tmp_x = (sprite[0].gameObject.GetComponent<Collider>().bounds.size.x + cor) * (n / 2) * -1f + (sprite[0].gameObject.GetComponent<Collider>().bounds.size.x / 2f);
			} else {
				_tmp_x = (sprite[0].gameObject.GetComponent<Collider>().bounds.size.x + cor) * (n / 2) * -1f;
			}


			float tmpX = _tmp_x;
			float tmpY = _tmp_y;

			// Shifts the whole grid left by half a gap.
			tmpX = tmpX - cor / 2;
			int piece = 0;

				// The outer loop steps x, the inner loop steps y, and piece walks through the
				// shuffled pieces in that order.
				for (int j = 0; j < n; j++)//для n-strok
				{
					for (int i = 0; i < m; i++)//для m-stolbcov
					{




						sprite[piece].gameObject.transform.position = new Vector3(tmpX, tmpY, -6f);
					


					
						// Finds the piece's original index in c and records its name under that
						// key; entries are added in layout order, which f_swap treats as slot
						// order.
						for (int key=0; key<n*m; key++)
						{
							
							if (c[key]==sprite[piece])
							{
								C_Cut_Puzzle.not_name_pos.Add(key,sprite[piece].gameObject.name);
							}
						}






						// Moves to the next slot up the column. After m pieces, y resets and x
						// moves right by one width plus the gap.
						tmpY = tmpY + sprite[piece].gameObject.GetComponent<Collider>().bounds.size.y + cor;
						piece = piece + 1;

					}
					tmpY = _tmp_y;
					
					tmpX = tmpX + sprite[piece - 1].gameObject.GetComponent<Collider>().bounds.size.x + cor;


			}

		}
		
	}//Butcher
}//namespace
