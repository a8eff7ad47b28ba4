/*
 * Static helpers that cut textures into sprite pieces through SplitTexture and lay them out in a
 * grid. slice and SliceToTwo place pieces column by column from an origin built from the first
 * piece's collider, the Delta gap and the correction offsets. They store each piece's home
 * position in pos and pos2, then swap piece positions at random. SliceAndRotation lays out a grid
 * without shuffling, and SqrToHex clears texture pixels outside a hexagon.
 */
using UnityEngine;
using Assets.scripts.All;

public class C_Split  {

	private static float delta;
	/// <summary>
	/// Gap between neighbouring pieces; a negative value is stored as 0.
	/// </summary>
	public static float Delta{ get { return delta; } set { delta = value >= 0 ? value : 0; } }

	public static float XCorection {
		get;
		set;
	}
	public static float YCorection {
		get;
		set;
	}

	/// <summary>
	/// sprite, pos and pos2 need n × m entries, and every piece needs a Collider, whose bounds set
	/// the steps. pos[t] is the gapped home of sprite[t], and pos2[t] is the home without gaps from
	/// the same origin. Shuffling moves only transforms, so both arrays keep the solved layout.
	/// </summary>
	public static void slice(Texture2D texture, int n, int m, SpriteRenderer[] sprite, Vector3[] pos, Vector3[] pos2, bool randomize = true){
		
		int count = 0;
		
		SplitTexture split = new SplitTexture ();
		System.Array.ForEach (split.Texture2DSplit (
			texture: texture, nm: new Vector2 (n, m)), el => {
		
				sprite[count] = el.GetComponent<SpriteRenderer>();
				count++;
				
				
			}
		);


		Debug.Log ("delta = " + delta);




		// The layout is shifted left by half a gap from the set correction, which stays as it is
		// for the next call.
		float xCorection = XCorection - delta / 2;

		// Centres the rows on YCorection: with row height 1 and no gap, m = 4 gives -2 + 0.5 =
		// -1.5, so rows sit at -1.5 to 1.5; m = 3 gives -1, so rows sit at -1, 0 and 1.
		float originalH;
		if (m % 2 == 0) {
			originalH = ((((sprite [0].gameObject.GetComponent<Collider>()).bounds.size.y + delta) * (m / 2) * -1f)
						+ (sprite [0].gameObject.GetComponent<Collider> ()).bounds.size.y / 2 + YCorection);
		} else {
			originalH = (((sprite [0].gameObject.GetComponent<Collider>()).bounds.size.y + delta) * (m / 2) * -1f + YCorection);
		}
		
		float originalW;
		if (n % 2 == 0) {
			originalW = ((sprite [0].gameObject.GetComponent<Collider> ()).bounds.size.x + delta) * (n / 2) * -1f 
				+ (sprite [0].gameObject.GetComponent<Collider> ()).bounds.size.x / 2 + xCorection;
		} else {
			originalW = ((sprite [0].gameObject.GetComponent<Collider> ()).bounds.size.x + delta) * (n / 2) * -1f + xCorection;
		}
		
		float W = originalW;
		float H = originalH;
		
		float W2 = originalW;
		float H2 = originalH;
		
		int t = 0;
		// Column-major: piece t sits in column t / m, row t % m; rows step by each piece's own
		// height, columns by the width of the column's last piece.
		for (int i = 0; i < n; i++) {
			for (int j = 0; j < m; j++) {
				sprite[t].gameObject.transform.position =  pos [t] = new Vector3 (W, H, 0f);
				pos2 [t] = new Vector3 (W2, H2, 0f);
				
				H += sprite [t].gameObject.GetComponent<Collider> ().bounds.size.y + delta;
				
				H2 += sprite [t].gameObject.GetComponent<Collider> ().bounds.size.y;
				
				t++;
			}
			W += (sprite [t - 1].gameObject.GetComponent<Collider> ()).bounds.size.x + delta;
			W2 += (sprite [t - 1].gameObject.GetComponent<Collider> ()).bounds.size.x;
			
			H2 = originalH;
			H = originalH;
		}
		
		if (randomize) {
			
			System.Random r = new System.Random ();

			// Next(i) returns 0 to i − 1, so each piece swaps with a lower index and the positions
			// end up in one cycle; with two or more distinct spots, no piece stays on its home.
			for (int i = sprite.Length - 1; i >= 0; i--) {
				Debug.Log("RANDOM");

				int ll = r.Next (i);
				Debug.Log(ll);

				Vector3 temp = sprite [i].gameObject.transform.position;
				sprite [i].gameObject.transform.position = sprite [ll].gameObject.transform.position;
				sprite [ll].gameObject.transform.position = temp;
			}
		}
	}



	
	/// <summary>
	/// Stores the first picture's pieces, then the second's from index n × m, so the arrays need 2
	/// × n × m entries. Unlike slice, the origin has no half-gap shift, and the shuffle always
	/// runs, mixing pieces of both pictures.
	/// </summary>
	public static void SliceToTwo(Texture2D texture1, Texture2D texture2, int n, int m, SpriteRenderer[] sprite, Vector3[] pos, Vector3[] pos2){


		int count = 0;

		SplitTexture split = new SplitTexture ();
		System.Array.ForEach(split.Texture2DSplit(
			texture: texture1, nm: new Vector2(n, m)), el => {
				
				sprite[count] = el.GetComponent<SpriteRenderer>();
				
				count++;
			}
			);



		System.Array.ForEach(split.Texture2DSplit(
			texture: texture2, nm: new Vector2(n, m)), el => {
				
				sprite[count] = el.GetComponent<SpriteRenderer>();
				count++;
			}
			);
		
		float originalH;
		if (m % 2 == 0) {
			originalH = ((((sprite [0].gameObject.GetComponent<Collider>()).bounds.size.y + delta) * (m / 2) * -1f)
						+ (sprite [0].gameObject.GetComponent<Collider> ()).bounds.size.y / 2 + YCorection);
		} else {
			originalH = (((sprite [0].gameObject.GetComponent<Collider> ()).bounds.size.y + delta) * (m / 2) * -1f + YCorection);
		}
		
		float originalW;
		if (n % 2 == 0) {
			originalW = ((sprite [0].gameObject.GetComponent<Collider> ()).bounds.size.x + delta) * (n / 2) * -1f 
				+ (sprite [0].gameObject.GetComponent<Collider> ()).bounds.size.x / 2 + XCorection;
		} else {
			originalW = ((sprite [0].gameObject.GetComponent<Collider> ()).bounds.size.x + delta) * (n / 2) * -1f + XCorection;
		}
		
		float W = originalW;
		float H = originalH;
		
		float W2 = originalW;
		float H2 = originalH;

		int t = 0;
		// The loop runs over 2n columns of m rows: the second picture's columns follow the first's.
		for (int i = 0; i < 2 * n; i++) {
			for (int j = 0; j < m; j++) {
				sprite[t].gameObject.transform.position =  pos [t] = new Vector3 (W, H, 0f);
				pos2 [t] = new Vector3 (W2, H2, 0f);
				
				H += sprite [t].gameObject.GetComponent<Collider> ().bounds.size.y + delta;
				
				H2 += sprite [t].gameObject.GetComponent<Collider> ().bounds.size.y;
				
				t++;
			}
			W += (sprite [t - 1].gameObject.GetComponent<Collider> ()).bounds.size.x + delta;
			W2 += (sprite [t - 1].gameObject.GetComponent<Collider> ()).bounds.size.x;
			
			H2 = originalH;
			H = originalH;
		}
		
		System.Random rn = new System.Random ();
		for (int i = sprite.Length - 1; i >= 0; i--) {
			int ll = rn.Next (i);
			Vector3 temp = sprite [i].gameObject.transform.position;
			sprite [i].gameObject.transform.position = sprite [ll].gameObject.transform.position;
			sprite [ll].gameObject.transform.position = temp;
		}


	}

	/// <summary>
	/// Hands EditGMOInRotate to Texture2DSplit as its gmo callback, then lays the pieces out
	/// column-major like slice, but keeps no home arrays and does no shuffle.
	/// </summary>
	public static void SliceAndRotation(Texture2D texture, int n, int m, SpriteRenderer[] sprite){
		int count = 0;

		SplitTexture split = new SplitTexture ();
		SplitTexture.ModifiGameObj d = new SplitTexture.ModifiGameObj (EditGMOInRotate);
		System.Array.ForEach(split.Texture2DSplit(
			texture: texture, nm: new Vector2(n, m), gmo: d), el => {

				sprite[count] = el.GetComponent<SpriteRenderer>();
				count++;
			}
		);




		
		// The origin differs from slice: with size 1 and no gap, m = 3 gives -1.5 (rows -1.5 to
		// 0.5) and m = 4 gives -2 (rows -2 to 1); n = 3 starts x at -0.5 and n = 4 at -1.
		float originalH;
		if (m % 2 != 0) {
			originalH = ((((sprite [0].gameObject.GetComponent<Collider> ()).bounds.size.y + delta) * (m / 2) * -1f) - 
				(sprite [0].gameObject.GetComponent<Collider> ()).bounds.size.y / 2 + YCorection);
		} else {
			originalH = (((sprite [0].gameObject.GetComponent<Collider> ()).bounds.size.y + delta) * (m / 2) * -1f + YCorection);
		}
		
		float originalW;
		if (n % 2 != 0) {
			originalW = ((sprite [0].gameObject.GetComponent<Collider> ()).bounds.size.x + delta) * (n / 2) * -1f + 
				((sprite [0].gameObject.GetComponent<Collider> ()).bounds.size.x / 2) + XCorection;
		} else {
			originalW = ((sprite [0].gameObject.GetComponent<Collider> ()).bounds.size.x + delta) * (n / 2) * -1f + ((sprite[0].gameObject.GetComponent<Collider> ()).bounds.size.x) + XCorection;
		}
		
		float W = originalW;
		float H = originalH;
		
		int t = 0;
		for (int i = 0; i < n; i++) {
			for (int j = 0; j < m; j++) {
				sprite [t].gameObject.transform.position = new Vector3 (W, H, 0f);
				H += sprite [t].gameObject.GetComponent<Collider> ().bounds.size.y + delta;
				
				t++;
			}
			W += (sprite [t - 1].gameObject.GetComponent<Collider> ()).bounds.size.x + delta;
			H = originalH;
		}
	}

	/// <summary>
	/// Sets deg to 90 and IsBox to true, where the hex pieces in C_HexGmaeController get 60 and
	/// false.
	/// </summary>
	private static void EditGMOInRotate(GameObject gmo){
		C_PuzzleElement C = gmo.GetComponent<C_PuzzleElement> ();
		C.deg = 90f;
		C.IsBox = true;
	}

	/// <summary>
	/// Edits the sprite's texture in place, so every user of it sees the change; GetPixel and
	/// SetPixel need a readable texture, and Apply uploads the result. The halves use integer
	/// division. Example: a 100 × 100 texture gives centre (50, 50), H 50 and side corners at x 6.7
	/// and 93.3, so pixel (0, 50) is cleared.
	/// </summary>
	public static void SqrToHex(SpriteRenderer sprite){
		Vector3 center = new Vector3(sprite.sprite.texture.width / 2,sprite.sprite.texture.height/2);
		float H = sprite.sprite.texture.height / 2;

		Vector3 TopCenter= new Vector3 (center.x, center.y + H);
		Vector3 BottCenter= new Vector3 (center.x, center.y - H);
		float step = H * Mathf.Sqrt (3) / 2;
		Vector3 LeftUp = new Vector3 (center.x - step, center.y + H / 2);
		Vector3 LeftDown = new Vector3 (center.x - step, center.y - H / 2);
		Vector3 RightUp = new Vector3 (center.x + step, center.y + H / 2);
		Vector3 RightDown = new Vector3 (center.x + step, center.y - H / 2);
															   
		// Index 0 and index 6 are both the top corner, so the pairs i, i + 1 for i from 0 to 5 are
		// the six edges.
		Vector3[] hexPoints = new Vector3[7];
		hexPoints [6] = TopCenter; hexPoints [5] = LeftUp; hexPoints [4] = LeftDown; hexPoints [3] = BottCenter; hexPoints [2] = RightDown; hexPoints [1] = RightUp; hexPoints [0] = TopCenter;
		Debug.Log (sprite.sprite.border);
		Debug.Log (string.Format("TopCenter = {0} \n\t BottCenter = {1} \n\t LeftUp = {2} \n\t LeftDown = {3} \n\t RightUp = {4} \n\t RightDown = {5} \n\t", 
			TopCenter, BottCenter, LeftUp, LeftDown, RightUp, RightDown));
		

		// A pixel is made transparent when the segment from the centre to it crosses a hexagon
		// edge, as F tests, so only the hexagon stays. Colour is kept and only alpha changes.
		for(int w = 0;w < sprite.sprite.texture.width;w++){
			for(int h = 0;h < sprite.sprite.texture.height;h++){

				if(F(ref hexPoints ,ref center , new Vector3(w, h))){
					sprite.sprite.texture.SetPixel(w, h, new Color(sprite.sprite.texture.GetPixel(w, h).r, 
					                                               sprite.sprite.texture.GetPixel(w, h).g, 
					                                               sprite.sprite.texture.GetPixel(w, h).b,
					                                               0));
				}
			}
		}
		sprite.sprite.texture.Apply();
	}

	/// <summary>
	/// True only when segment CD meets all six edges by Intersect; &amp;= makes a single miss give
	/// false.
	/// </summary>
	private static bool InHex(ref Vector3[] hex, ref Vector3 C,Vector3 D){
		bool crossesEvery = true; 
		for (int i = 0; i < hex.Length - 1; i++) {
			crossesEvery &= Intersect (ref hex [i], ref hex [i + 1], ref C, ref D );
		}
		return crossesEvery;
	}

	/// <summary>
	/// Cross product of AB and BC: positive for a counter-clockwise turn with y up, negative for
	/// clockwise and zero when collinear; A (0,0), B (1,0), C (1,1) gives 1.
	/// </summary>
	private static float Rotate(ref Vector3 A, ref Vector3 B, ref Vector3 C){
		return (B.x - A.x) * (C.y - B.y) - (B.y - A.y) * (C.x - B.x);
	}
	
	/// <summary>
	/// C and D must lie on opposite sides of line AB or on it, but A and B strictly on opposite
	/// sides of CD, so a CD that passes exactly through A or B does not count.
	/// </summary>
	private static bool Intersect(ref Vector3 A,ref Vector3 B,ref Vector3 C,ref Vector3 D){
		return Rotate(ref A,ref B,ref C) * Rotate(ref A,ref B,ref D) <= 0 && Rotate(ref C,ref D,ref A) * Rotate(ref C,ref D,ref B) < 0;
	}

	/// <summary>
	/// With the centre as b1, true means pixel b2 lies on or beyond the outline, since a segment
	/// from inside the convex hexagon meets an edge only then.
	/// </summary>
	private static bool F(ref Vector3[] hex, ref Vector3 b1, Vector3 b2){
		bool crossesAny = false;
		for (int i = 0; i < hex.Length - 1; i++) {
			crossesAny |= transection(ref hex [i], ref hex [i + 1], ref b1, ref b2);
		}
		return crossesAny;
	}

	/// <summary>
	/// v1 and v2 give the sides of a1 and a2 relative to line b1b2, and v3 and v4 those of b1 and
	/// b2 relative to a1a2; both products ≤ 0 means the segments cross or touch. Example: edge
	/// (0,0)–(2,0) and segment (1,-1)–(1,1) give v1 = 2, v2 = -2, v3 = -2, v4 = 2, so true.
	/// </summary>
	private static bool transection(ref Vector3 a1, ref Vector3 a2, ref Vector3 b1, ref Vector3 b2){
		double v1 = (b2.x - b1.x) * (a1.y - b1.y) - (b2.y - b1.y) * (a1.x - b1.x);
		double v2 = (b2.x - b1.x) * (a2.y - b1.y) - (b2.y - b1.y) * (a2.x - b1.x);
		double v3 = (a2.x - a1.x) * (b1.y - a1.y) - (a2.y - a1.y) * (b1.x - a1.x);
		double v4 = (a2.x - a1.x) * (b2.y - a1.y) - (a2.y - a1.y) * (b2.x - a1.x);
		return (v1 * v2 <= 0) && (v3 * v4 <= 0);
	}
}
