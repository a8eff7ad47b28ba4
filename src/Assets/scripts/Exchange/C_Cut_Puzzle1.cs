/*
 * A stripped-down form of the same swap puzzle. Start can take the grid size from SelectPhoto,
 * hides photoButton and calls ScenInit, which clears the static dictionaries and slices the
 * texture into shuffled pieces. Update reads clicks through f_Key_Control into l_ray and starts
 * Foo once two pieces are picked. While access is set, it glides the swapped pair with f_Go_Right
 * and f_Go_Left. f_swap updates the slot dictionary; when every slot matches, it adds a star and,
 * two seconds later, loads the scene named by SelectPhoto.LevelBlockName. Picking is not blocked
 * after a win.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.scripts.All;
using Assets.scripts.MainMenu;

namespace Assets.scripts.Exchange
{
	public class C_Cut_Puzzle1:MonoBehaviour, IInit
	{

		public GameObject prefabEfectsFinish2;//efekty v konce igri dla rezirania po risunku
		private GameObject obEfects2;

		public Texture2D heightmap;//risynok
		private int height;//visota
		private int width;//shyrota

		public GameObject ms_Prefab;//risynok


		private RaycastHit hit;

		/// <summary>
		/// Names of the picked pieces, at most two. They are the keys for GameObject.Find and the
		/// dictionary lookups in f_swap.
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
		/// True while a swapped pair is moving; clicks on pieces are ignored until b1 and b2 are
		/// both set.
		/// </summary>
		bool access=false;
		private GameObject g1;
		private GameObject g2;
		private	Vector3 pos1;
		private	Vector3 pos2;
		public ParticleSystem p_s;
		/// <summary>
		/// False during Foo's wait, so only one swap is queued per pair.
		/// </summary>
		private bool _make=true;
		public GameObject photoButton;
		private bool b1=false;
		private bool b2=false;

		/// <summary>
		/// Grid size, static and not reset in OnDestroy, so a size from SelectPhoto persists across
		/// loads.
		/// </summary>
		private static int n=4;
		private static int m=4;
		private static int nm=0;
		
		//Словарь для детекции соответствия элементов
		//		name_pos<номер картинки в правильном порядке, имя этой картинки>
		public static Dictionary<int,string> name_pos=new Dictionary<int,string>();
		//		non_name_pos<номер перемешанной картинки, имя этой картинки>
		public static Dictionary<int,string> not_name_pos=new Dictionary<int,string>();

		/// <summary>
		/// Both dictionaries are replaced and old pieces destroyed before slicing. f_swap reads
		/// both dictionaries, so slicing must leave one entry per piece in each. The particle
		/// system is stopped on every rebuild.
		/// </summary>
		public void ScenInit ()
		{
			nm = n*m;
			print("INIT");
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
			sp = new SpriteRenderer[nm];
			p_s.Stop();
			//Разрезание текстуры на части
			Butcher.slice (heightmap,n,m,sp);
			
		}

		/// <summary>
		/// Eases photoButton toward the top-left corner, inset by 1.5 times its collider radius,
		/// covering 5*deltaTime of the gap per frame until x is within 0.01; it then enlarges the
		/// button.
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
			// The grid size must be set before ScenInit, since nm and the layout come from n and
			// m.
			if (!SelectPhoto.IsPhoto) {
				if (SelectPhoto.IsCompany) {
					n = SelectPhoto.N;
					m = SelectPhoto.M;
				}
				photoButton.SetActive(false);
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
			
			// Once two pieces are picked, Foo starts once; _make blocks restarts during its
			// one-second wait.
			if (l_ray.Count == 2&_make)
			{
				StartCoroutine(Foo());
			}
			// Both pieces have snapped into place, so movement stops and picking resumes.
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
		
		
		
		private void f_Key_Control(){
		
			if (Input.GetMouseButtonDown(0))
			{
				
				
				
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				
	
				// Only objects tagged Image_Puzzle are pickable, and none while a pair is moving.
				if (!Physics.Raycast (ray,out hit,Mathf.Infinity))
					return;
				
				if (!hit.collider.CompareTag("Image_Puzzle"))
					return;
				
				if (access == true)
					return;
				
				if (l_ray.Count < 2 && l_ray.Contains(hit.collider.gameObject.name) == false)
				{
					l_ray.Add(hit.collider.gameObject.name);
					hit.collider.gameObject.GetComponent<C_PuzzleElement>().f_Select();
					hit.collider.gameObject.GetComponent<SpriteRenderer>().sortingOrder=2;
				}
				else if (l_ray.Contains(hit.collider.gameObject.name) == true)
				{
					// A pick can be undone only while it is the only one; with two picked, the
					// swap is pending.
					if (l_ray.Count == 2)
						return;
					l_ray.Remove(hit.collider.gameObject.name);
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
			string s2 = l_ray[1];
			
			//sourse_pos- sourse позиция первого элемента
			int sourse_pos_selected1=0;
			//sourse_pos- sourse позиция второго элемента
			int location_pos_selected2=0;
			
			//визуальные-игравые предметы - исходные, выбранные
			g1 = GameObject.Find(s1);
			g2 = GameObject.Find(s2);
			//опреленеие мест элементов, их остановок в перемешанном варианте
			foreach (var item in not_name_pos)
			{
				// not_name_pos entries sit in layout order, so matching a name finds that piece's
				// current slot entry.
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
			
			
			// Exchanging the two values swaps the names between slots and keeps entry order. For
			// example, slots A,B,C with A and C picked become C,B,A.
			not_name_pos[sourse_pos_selected1]=location_pos;
			not_name_pos[location_pos_selected2]=sourse_pos;
			int cord=0;
			
			List<string> s_nam =new List<string> ();
			s_nam.AddRange(not_name_pos.Values);
			List<string> n_s_nam =new List<string> ();
			n_s_nam.AddRange(name_pos.Values);
			// A slot counts when its name equals name_pos at the same position in the Values
			// enumeration, which is the piece originally at that index.
			for (int i=0; i<s_nam.Count; i++) {
				if (s_nam[i]==n_s_nam[i])
				{
					cord++;
				}
			}
			
			// Solved when all nm slots match. The pair still glides into place, because access is
			// set after this check.
			if(cord==nm){
				print("Winner");
				
				/**СОБИТИЕ ЛЕВЕЛА ПАЗЛ ЗВЕЗДЫ**/
				//передача звезды на баланс
				if(SelectPhoto.HasNext)
				{
					int completeLevelsCount = PlayerPrefs.GetInt(SelectPhoto.LevelBlockName);
					completeLevelsCount++;
					PlayerPrefs.SetInt(SelectPhoto.LevelBlockName, completeLevelsCount);
					
				}
				
				StartCoroutine(_Win());
			}
			
			
			s_nam.Clear();
			n_s_nam.Clear();
			
			//запомнить позиции двух выбранных объектов в визуальных объектах
			pos1 = g1.transform.position;
			pos2 = g2.transform.position;
			
			access=true;
			
			l_ray.Clear();
		}
		/// <summary>
		/// LevelBlockName is read when LoadLevel is called, before OnDestroy sets it to null.
		/// </summary>
		private IEnumerator _Win() {
			
			Sate.AddStar();
			yield return new WaitForSeconds(2f);
			Application.LoadLevel(SelectPhoto.LevelBlockName);
		}
		
		IEnumerator Foo()
		{
			// Pauses one second with both picks shown, then swaps; _make stays false until the
			// swap is done.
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
			// 5*0.02 = 10%. Under 0.05 units it snaps, is unselected and lowered, and b1 reports
			// its arrival.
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
			
			// Mirror of f_Go_Right for g2 heading to pos1, reporting with b2.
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
		/// Clears the static C_Split offsets and SelectPhoto flags before the next load; n and m
		/// keep their values.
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
		
	}
}//namespace
