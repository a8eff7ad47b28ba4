/*
 * Builds a hexagon rotation puzzle from the selected photo and runs it until it is solved.
 * ScenInit shows the photo as a backdrop and loads its hexagon pieces from Resources. It gives
 * each piece a collider and an overlay, lays the pieces out as a honeycomb and turns each by a
 * random multiple of 60 degrees. f_Click turns the pressed piece on release and starts WinRotate.
 * WinRotate waits for the turn and, once every piece is back at zero, unlocks the next level, adds
 * a star and loads the scene named by SelectPhoto.LevelBlockName.
 */
using UnityEngine;
using System.Collections;
using Assets.scripts.All;
using System.Linq;
using Assets.scripts.MainMenu;
using System;

public class C_HexGmaeController : MonoBehaviour, IInit {

	private int countInLiane = 8;

	private int count;
	/// <summary>
	/// Static and replaced by each ScenInit; it holds the pieces in layout order for f_GoOnPlace,
	/// the start-up check and every WinRotate.
	/// </summary>
	private static SpriteRenderer[] a_sr;
	private Sprite[] ma_sprites;

	public Sprite Sprite3D;

	private Ray m_ray;
	private RaycastHit m_RaycastHit;

	private C_PuzzleElement m_image;

	public GameObject PhotoButton;

	private GameObject _father;

	/// <summary>
	/// When SelectPhoto.IsPhoto is set nothing is built here; ScenInit is public and builds the
	/// scene when called.
	/// </summary>
	void Start () {
		if(SelectPhoto.IsPhoto){
			return;
		}
		ScenInit();
	}

	//---------------------Инициализируем сцену--------------------------------
	public void ScenInit(){
		_father = new GameObject();
		
		Texture2D rend = SelectPhoto.UsingImage;
		// With Sprite.Create's default 100 pixels per unit, the scale set below makes the backdrop
		// 12.8 by 7.2 units for any texture size; for example, 640 × 360 pixels gets scale (2, 2).
		Sprite sprite = Sprite.Create(rend, new Rect(0,0,rend.width,rend.height), new Vector2(0.5f,0.5f));
		SpriteRenderer c = _father.AddComponent<SpriteRenderer>();
		c.sprite = sprite;

		//Это мы растягиваем под разрешение экрана
		_father.transform.localScale =  new Vector3(_father.transform.localScale.x * 1280f / rend.width, _father.transform.localScale.y * 720f / rend.height, 1);

		print("WH = " + rend.width + "   " + rend.height );

		//загружаем части
		ma_sprites = Resources.LoadAll<Sprite> (string.Format("Galery/{0}Hex",SelectPhoto.Path));

		// Each listed count fills rows that alternate full and one short, e.g. 30 = 8+7+8+7, 17 =
		// 6+5+6 and 3 = a single row; any other count keeps the current countInLiane, first 8.
		switch (ma_sprites.Length) {
		case 3: countInLiane = 3; break;
		case 7: countInLiane = 4; break;
		case 9: countInLiane = 5; break;
		case 17: countInLiane = 6; break;
		case 30: countInLiane = 8; break;
		case 26: countInLiane = 7; break;
		}



		count = ma_sprites.Length;
		a_sr = new SpriteRenderer[count];

		f_InitPart(); //Создаем части
		f_GoOnPlace(); // Расставляем части

		PhotoToScreen pts = new PhotoToScreen(_father.GetComponent<SpriteRenderer>());
		//Рандомно задаем им угол
		while(true){
			print("rotate");
			// Re-rolls until at least one piece is turned, so the puzzle never starts solved;
			// eulerAngles.z lies in [0, 360), so only an unturned piece fails the 0.01 test.
			if(a_sr.Any(delegate(SpriteRenderer el) {return el.gameObject.transform.eulerAngles.z > 0.01;}))
				break;
			
			foreach(SpriteRenderer el in a_sr){
				el.transform.eulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range (0, 6) * 60);
			}
		}
		
		print ("Accept");
	}


	//---------------------Инициализируем сцену--------------------------------
	void f_InitPart(){
		//проходим по массиву 
		for(int _i = 0;_i < count;_i ++){

			GameObject newa = new GameObject(); // Создаем новый GameObject
			newa.transform.SetParent(_father.transform);

			C_PuzzleElement m_part = newa.AddComponent<C_PuzzleElement>(); // и цепляем скрипт
			m_part.IsBox = false;
			m_part.deg = 60;
			newa.name = "part" + _i;
			newa.tag = "Image_Puzzle";

			SphereCollider collider = newa.AddComponent<SphereCollider>(); // Добавляем collider и спрайт
			a_sr[_i] = newa.AddComponent<SpriteRenderer>();
			a_sr[_i].sprite = ma_sprites[_i];
			a_sr[_i].sortingOrder = 2;

			// A SphereCollider as wide as the sprite lets the 3D raycast in f_Click find this 2D
			// piece, and the tag set above is what that raycast checks.
			collider.radius = a_sr[_i].sprite.bounds.size.x / 2;


			//добавление 3Д элемента
			GameObject end = new GameObject("3D");
			SpriteRenderer sprend = end.AddComponent<SpriteRenderer>();
			sprend.sprite = this.Sprite3D;
			
			// Matches the overlay's width to the piece's: a 1.2-wide piece and a 2.4-wide overlay
			// give scale 0.5, applied before parenting; sorting order 4 draws it above the piece.
			float scale = (a_sr[_i].sprite.bounds.size.x / sprend.bounds.size.x);
			end.transform.localScale = new Vector3(end.transform.localScale.x * scale, end.transform.localScale.y * scale, end.transform.localScale.z * scale);
			
			end.transform.SetParent(newa.transform);

			sprend.sortingOrder = 4;
		}
	}

	/// <summary>
	/// For piece width w, ly is w/2 and hipotinuz is the hexagon side w/√3, so rows sit 0.75 × 2
	/// sides apart. Odd rows hold one piece fewer and are shifted right by ly. Example:
	/// countInLiane 4, w = 1: the top row starts at x = -1.5, the next at -1.0.
	/// </summary>
	void f_GoOnPlace(){
		float multyplier = 0.75f;

		float ly = a_sr[0].sprite.bounds.size.x / 2;
		float hipotinuz = ly * 2 / Mathf.Sqrt(3); // гипотенуза
		float sizey2 = 2 * hipotinuz; //целый размер стороны = катет + гипотенуза

		float sizey = sizey2;
		float sizex = a_sr[0].sprite.bounds.size.x;

		print(sizex + " " + sizey);
		print(a_sr[0].sprite.bounds.size.x);


		float y = (countInLiane * a_sr[0].sprite.bounds.size.x / 2) - a_sr[0].sprite.bounds.size.x /2;
		float h = (a_sr.Length / countInLiane) * ((a_sr[0].sprite.bounds.size.y * multyplier) / 2);
		
		Vector3 pos_ = new Vector3(-y, h);
		
		int _indInL = -1;

		int _indL = -1;
		// Rows repeat until the last array element has been placed; h uses integer division, e.g.
		// 30 / 8 = 3.
		do{
			int count = 0;
			float dx = 0;
			
			_indL ++;
			if(_indL % 2 == 0) {
				count = countInLiane;
			} else {
				count = countInLiane - 1;
				dx = ly;
			}
			
			for(int i = 0;i < count;i++){
				_indInL ++;


				if(countInLiane != 3){
					a_sr[_indInL].transform.position = new Vector3(i * sizex + dx + pos_.x, (-_indL) * (multyplier * hipotinuz * 2) + pos_.y);
				} else {
					a_sr[_indInL].transform.position = new Vector3(i * sizex + dx + pos_.x, 0);
				}

				a_sr [_indInL].transform.eulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range (0, 6) * 60);
			}
		} while(a_sr[_indInL] != a_sr[a_sr.Length - 1]);
	}

	// Update is called once per frame
	void Update () {
		f_Click ();
	}

	/// <summary>
	/// A press only stores the piece and its screen position; the release turns it, passing true
	/// for a drag over 100 pixels and false otherwise. Misses, untagged colliders and pieces with
	/// IsBlock set are ignored.
	/// </summary>
	void f_Click(){
		if(Input.GetMouseButtonDown(0)){
			m_ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(!Physics.Raycast(m_ray, out m_RaycastHit, 500f))
				return;
			if(!m_RaycastHit.collider.CompareTag("Image_Puzzle"))
				return;
			if(m_RaycastHit.collider.GetComponent<C_PuzzleElement>().IsBlock) // Если уже собран пазл не реагируем
				return;
			m_image = m_RaycastHit.collider.GetComponent<C_PuzzleElement>();

			StartButtonPos = Input.mousePosition;
		}

		if(Input.GetMouseButtonUp(0) && m_image != null){

			Vector3 resEndButtonPos = Input.mousePosition;
			if(Vector3.Distance(StartButtonPos, resEndButtonPos) > 100)
			{
				m_image.Rotate(m_image.gameObject.transform.position, true);
				StartCoroutine(WinRotate(m_image));
				m_image = null;
			} else {
				m_image.Rotate(m_image.gameObject.transform.position, false);
				StartCoroutine(WinRotate(m_image));
				m_image = null;
			}
		}
	}


	/// <summary>
	/// Polls the piece's rotate flag each frame, then stops if any piece still has a non-zero
	/// angle. On a win with HasNext set it raises the PlayerPrefs counter under LevelBlockName (an
	/// unset key reads 0, so the first win stores 1). It then waits two seconds, adds a star and
	/// loads that scene.
	/// </summary>
	IEnumerator WinRotate(C_PuzzleElement image){
		print (1);
		while(image.rotate)
			yield return null;
		
		print (2);
		//если не собран пазл
		foreach(SpriteRenderer el in a_sr.Where(delegate(SpriteRenderer el) {return el.gameObject.transform.eulerAngles.z > 0.01;}))
			yield break;

		print (3);
		//при успешной сборке пазла мы открываем новый пазл если он существует и 
		if(SelectPhoto.HasNext) {
			int lev = PlayerPrefs.GetInt(SelectPhoto.LevelBlockName);
			lev++;
			PlayerPrefs.SetInt(SelectPhoto.LevelBlockName, lev);
		}

		print (4);
		//Ожидаем для перехода на дргуой уровень, возможно для разных эмоций для пользователя, но это необязательно
		yield return new WaitForSeconds(2);


		print (5);
		//Добавляем очки
		Sate.AddStar();

		Application.LoadLevel(SelectPhoto.LevelBlockName); 
		print (5);
	}




	#region Разные хрени
	//Делает кнопку на место фотографии
	public IEnumerator ButtonToPos(){
		yield break;
	}
	#endregion









	#region Поля
	/// <summary>
	/// Screen position of the press that chose m_image; f_Click compares it with the release
	/// position.
	/// </summary>
	Vector3 StartButtonPos; // Запоминаем начальную и конечную позицию нажатия
	Vector3 _firstElement;

	static Func<SpriteRenderer, bool> en;
	#endregion


	/// <summary>
	/// Clears the static selection, also on the scene change WinRotate starts; LoadLevel has
	/// already been given the scene name before this runs.
	/// </summary>
	void OnDestroy(){
		SelectPhoto.HasNext = false;
		SelectPhoto.LevelBlockName = null;
		SelectPhoto.IsCompany = false;
	}
}
