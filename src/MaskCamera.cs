/*
 * Tracks how much of a dust sprite has been wiped and fades it out once enough is clear. Process
 * maps the held pointer inside the dust bounds onto a 100×75 grid. OnPostRender draws the eraser
 * material there, reads the 100×75 area back into a texture and counts non-transparent pixels.
 * When that fraction reaches percent_to_show, ShowImage starts a one-second fade of the dust's
 * _Alpha, after which IsImageShown turns true for Cleaning. Init must run after Cleaning.level is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;
public class MaskCamera : InputBase
{
    public static MaskCamera Instance;
    public GameObject dust;
    public GameObject dust1;
    public List<Sprite> levelDust = new List<Sprite>();
    public  Material eraser_material;
    public Shader dust2;
    private float scale = 9f;
    public Camera mask_camera;
    private int width = 100;
    private int height = 75;
    private bool clear_gl = false;
    private float percent_to_show = 0.9f;
    private Rect screen_rect;
    /// <summary>
    /// Set by Process and consumed by OnPostRender in the same frame. Null means no stroke this
    /// frame.
    /// </summary>
    private Vector2? newHolePosition = null;

    private bool image_shown = false;
    private bool image_showing = false;
    private float showing_time = 1f;
    private float cur_time = 0f;
    public AudioSource sound;
    private int count;
    
    public  bool IsImageShown
    {
        get { return image_shown; }
    }
    
    void Awake()
    {
        Instance = this;

        CK_LoadData.f_LoadData(levelDust, "Stiralka/Dust");
    }
    private  RenderTexture render_texture;
    public  void Init()
    {
        dust1.GetComponent<SpriteRenderer>().sprite = levelDust[Cleaning.level];
       dust.GetComponent<SpriteRenderer>().sprite = levelDust[Cleaning.level];
        dust.transform.localScale = Vector3.one;
        // The dust's world-space bounds at scale one. The touch position from InputManager is
        // tested against this rectangle.
        screen_rect.x = dust.GetComponent<Renderer>().bounds.min.x;
        screen_rect.y = dust.GetComponent<Renderer>().bounds.min.y;
        screen_rect.width = dust.GetComponent<Renderer>().bounds.size.x;
        screen_rect.height = dust.GetComponent<Renderer>().bounds.size.y;

		dust.GetComponent<Renderer>().material.SetFloat("_Alpha", 1);

        image_showing = false;
        image_shown = false;
        // The next OnPostRender clears the target to transparent, so holes from the previous level
        // disappear.
        clear_gl = true;
        newHolePosition = null;
        dust.SetActive(true);
        dust1.SetActive(false);
        count = 0;
    }

    public  void Release()
    {
        image_showing = false;
        image_shown = false;
    }

    public  void SetPercentToShow(float value)
    {
        percent_to_show = value;
    }
    public  void ShowImage()
    {
        image_showing = true;
        image_shown = false;
        cur_time = 0f;
    }
    
    public  void Process()
    {
        // Cleared each call, so a hole is drawn only on frames where the pointer is held inside
        // the bounds.
        newHolePosition = null;

			if (!image_showing && !image_shown)
			{
				if (Input.GetMouseButton(0))
				{
					Vector2 inputPos = InputManager.Instance.GetTouchPosition();
					
					Rect bounds = screen_rect;

					if (bounds.Contains(inputPos))
					{
						// Maps the touch to grid cells. With xMin -5, width 10 and x 0, the result
						// is 100 × 5 / 10 = 50. y maps to 0 to 75 the same way.
						newHolePosition = new Vector2(width * (inputPos.x - bounds.xMin) / bounds.width, height * (inputPos.y - bounds.yMin) / bounds.height);
					}
				}
			}
			else if (image_showing)
			{
				cur_time += Time.deltaTime;
				// Alpha drops straight from 1 to 0.5, then fades to 0. At cur_time 0.5 it is 0.25.
				dust.GetComponent<Renderer>().material.SetFloat("_Alpha", Mathf.Lerp(0.5f, 0f, cur_time / showing_time));
				
				if (cur_time >= showing_time)
				{
					image_showing = false;
					image_shown = true;
				}
			}
    }
    
    private  float CleaningPercent(Texture2D texture)
    {
        int cnt_clean = 0; //количество чистых пикселей
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // Pixels with non-zero alpha count as cleaned. Of 7500 pixels, 6750 are needed for
                // a 0.9 threshold.
                if (texture.GetPixel(x, y).a != 0)
                {
                    cnt_clean++;
                }
            }
        }
   
        return (float)cnt_clean / (width * height);//возвращает процент очищения
    }
    
    public  void OnPostRender()
    {
		if (!image_shown && !image_showing)
		{
			if (clear_gl)
			{
				clear_gl = false;
                GL.Clear(false, true, new Color(0,0,0,0));
			}
			
			Texture2D hole = null;
			
			if (newHolePosition != null)
			{
				hole = CutHole(new Vector2(width, height), (Vector2)newHolePosition);
                
                //после перерасчет площади очищенного изображения
                if (CleaningPercent(hole) >= percent_to_show)
                
                {
                    ShowImage();
                }
                
                // The readback texture is created each stroke frame, so it is destroyed right
                // after counting.
                Destroy(hole);
			}
		}
    }
    private  Texture2D CutHole(Vector2 imageSize, Vector2 imageLocalPosition)
    {
        Rect uvRect = new Rect(0f, 0f, 1f, 1f);
        
        // Places the eraser quad in 0 to 1 coordinates, centred on the hole. Eraser pixels are
        // divided by scale 9 to get grid cells. A 90-pixel eraser covers 10 cells, which is 0.1 of
        // the 100-cell width.
        Rect posRect = new Rect((imageLocalPosition.x - 0.5f * (eraser_material.mainTexture.width / scale)) / imageSize.x,
                                (imageLocalPosition.y - 0.5f * (eraser_material.mainTexture.height / scale)) / imageSize.y,
                                eraser_material.mainTexture.width / (imageSize.x * scale),
                                eraser_material.mainTexture.height / (imageSize.y * scale));
        
        
        GL.PushMatrix();
        // LoadOrtho maps 0 to 1 onto the viewport, so posRect is used as-is.
        GL.LoadOrtho();
        
        // The quad is drawn once per shader pass of the eraser material.
        for (int i = 0; i < eraser_material.passCount; ++i)
        {
            eraser_material.SetPass(i);
            
            GL.Begin(GL.QUADS);
            GL.Color(Color.white);
            GL.TexCoord2(uvRect.xMin, uvRect.yMax);
            GL.Vertex3(posRect.xMin, posRect.yMax, 0);
            GL.TexCoord2(uvRect.xMax, uvRect.yMax);
            GL.Vertex3(posRect.xMax, posRect.yMax, 0);
            GL.TexCoord2(uvRect.xMax, uvRect.yMin);
            GL.Vertex3(posRect.xMax, posRect.yMin, 0);
            GL.TexCoord2(uvRect.xMin, uvRect.yMin);
            GL.Vertex3(posRect.xMin, posRect.yMin, 0);
            GL.End();
        }
        
        GL.PopMatrix();
        
        Texture2D result = new Texture2D(width, height);
        // Copies the bottom-left 100×75 pixels of the active render target, which now include
        // every hole drawn so far.
        result.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        result.Apply(false);
        result.Compress(false);
        RenderTexture.active = null;
        return result;
    }
}
