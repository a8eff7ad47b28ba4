/*
 * Runs the scrolling game-selection menu. Start shows the small bottom banner, logs the screen,
 * sets the localized title sprite and starts SoundController playback of sounds 1 to 3. Update
 * stores a 2D point raycast of each press and release in hit, handles exit and Escape, plays a
 * swipe sound and, after speed seconds without a press, wobbles a random button. Each game handler
 * passes its slot to f_CheckDist, which slides the panel there through f_Translate; a button
 * counts as chosen only once the panel sits at its slot, so the first tap centres it and a later
 * tap opens its scene.
 */
using System;
using Assets._Scripts.All;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Random = UnityEngine.Random;

public class C_ContrButtMenu : MonoBehaviour
{
    public float speed = 10;
   /// <summary>
   /// Cleared while the panel is away from a tapped slot and set again by f_CheckDist or
   /// f_Translate once it is close, so handlers ignore taps in between.
   /// </summary>
   bool access = true;
    public float dist;
    float time;

    public float panel_active_width;
    public float period;

    /// <summary>
    /// Last point raycast from Update; the handlers, f_CheckDist and f_Translate all act on its
    /// collider.
    /// </summary>
    RaycastHit2D hit;
    public List<GameObject> ml_Butt = new List<GameObject>();
    public List<GameObject> ml_activeObj = new List<GameObject>();

    public GameObject panel;
    public GameObject image;
    public GameObject clock;
    bool click;
    public AudioSource mv_audio;

    Vector3 stripPosAtPress = new Vector3();

    private Vector3 first_pos;

    public GameObject mv_inscription;

    public List<Sprite> ml_LangSprite = new List<Sprite>(); 

    // Use this for initialization
    void Start()
    {
      
        ManagerGoogle.Instance.ShowSmallBanner();
        ManagerGoogle.Instance.RepositionBanner(AdmobAd.AdLayout.Bottom_Centered);
        GoogleAnalytics.Instance.LogScreen("menu");
        f_CheckLang();
        SoundController.Instance.f_PlaySound(new[] { 1, 2, 3 }, true, 5f);

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            first_pos = Input.mousePosition;
            hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            // A press on a collider tagged "exit" plays its sound, shows a full-screen ad and
            // loads the "start" scene.
            if ((hit.collider != null) &&(hit.collider.tag=="exit"))
            {
                
                hit.collider.gameObject.GetComponent<AudioSource>().Play();
                
                    ManagerGoogle.Instance.ShowFullscreenBanner();
                    Application.LoadLevel("start");
            }
        }
        if (Input.GetKey(KeyCode.Escape))
        {
           
           
            ManagerGoogle.Instance.ShowFullscreenBanner();
            Application.LoadLevel("start");
            
        }
        // A new press restarts the idle timer and marks the button as held, which pauses the
        // timer.
        if (Input.GetMouseButtonDown(0))
        {
            hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            click = true;
            period = 0;
        }
        if (Input.GetMouseButtonUp(0))
        {
            hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            // The swipe sound plays only when the release lands on a collider and the pointer
            // travelled more than 5 pixels since the press.
            if (hit.collider)
            {
                CheckPos(first_pos, Input.mousePosition, 5f);
                first_pos = Input.mousePosition;
            }

            hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            click = false;
        }
        if (!click)
        {
            period += Time.deltaTime;
            // With speed 10, ten seconds without a press give one random button that has become
            // visible (enab) a 5° punch rotation about z over 1 s; the candidate list is rebuilt
            // and cleared each time.
            if (period > speed)
            {

                foreach (var t in ml_Butt)
                {
                    if (t.GetComponent<C_ButtMenuItem>().enab)
                    {
                        ml_activeObj.Add(t);
                    }
                   
                }
                
                ml_activeObj[Random.Range(0,ml_activeObj.Count)].transform.DOPunchRotation(new Vector3(0, 0, 5), 1, 10, 1);
                period =0;
                ml_activeObj.Clear();

            }
           
        }

    }
    public void f_Puzzle()
    {

        if (access)
        {
            // Each handler passes its own slot; -2.9, -1.9, -1.11, 1.11, 1.9 and 2.9 are used
            // across the six.
            f_CheckDist(1.9f);
            // True only if f_CheckDist found the panel already within 40 units of this slot, or a
            // finished f_Translate marked this button.
            if (hit.collider.gameObject.GetComponent<C_ButtMenuItem>().isActive)
            {

                hit.collider.gameObject.GetComponent<AudioSource>().Play();
                // The scene loads through c_Rotate, so the spinning clock shows while it loads.
                StartCoroutine(c_Rotate("sobiralka"));
            }
        }
    }
    public void f_Bubble()
    {
        if (access)
        {
            f_CheckDist(-1.11f);
            if (hit.collider.gameObject.GetComponent<C_ButtMenuItem>().isActive)
            {

                hit.collider.gameObject.GetComponent<AudioSource>().Play();
                StartCoroutine(c_Rotate("bubble"));
            }
        }
    }
    public void f_Paru()
    {
        if (access)
        {
            f_CheckDist(1.11f);
            if (hit.collider.gameObject.GetComponent<C_ButtMenuItem>().isActive)
            {

                hit.collider.gameObject.GetComponent<AudioSource>().Play();
                StartCoroutine(c_Rotate("paru"));
            }
        }
    }
    public void f_Hunter()
    {
        if (access)
        {
            f_CheckDist(2.9f);
            if (hit.collider.gameObject.GetComponent<C_ButtMenuItem>().isActive)
            {

                hit.collider.gameObject.GetComponent<AudioSource>().Play();
                StartCoroutine(c_Rotate("my_game"));
            }
        }

    }
    public void f_Point()
    {
        if (access)
        {
            f_CheckDist(-1.9f);
            if (hit.collider.gameObject.GetComponent<C_ButtMenuItem>().isActive)
            {

                hit.collider.gameObject.GetComponent<AudioSource>().Play();
                // Unlike the handlers above, this one loads its scene synchronously, without the
                // loading clock.
                Application.LoadLevel("menu_point");
            }
        }

    }
    public void f_Stiralka()
    {
        if (access)
        {
            f_CheckDist(-2.9f);
            if (hit.collider.gameObject.GetComponent<C_ButtMenuItem>().isActive)
            {

                hit.collider.gameObject.GetComponent<AudioSource>().Play();
                Application.LoadLevel("menu_stiralka");
            }
        }

    }
    /// <summary>
    /// The target x is slot × panel_active_width / button count, so with width 600 and 6 buttons,
    /// slot 1.9 gives x = 190.
    /// </summary>
    public void f_CheckDist(float slot)
    {
        if (hit.collider != null)
        {
            // access drops before the distance test and comes back at once only when the panel is
            // close; otherwise f_Translate restores it on arrival.
            access = false;
            print(Vector3.Distance(panel.transform.localPosition, new Vector3(slot * (panel_active_width / ml_Butt.Count), panel.transform.position.y, 0)));
            // Example: with the panel at x 170 on the same y and a target of 190, the distance is
            // 20, under 40, so the button is chosen immediately; at x 0 it is not.
            if (Vector3.Distance(panel.transform.localPosition, new Vector3(slot * (panel_active_width / ml_Butt.Count), panel.transform.position.y, 0)) < 40)
            {
                access = true;

                foreach (var t in ml_Butt)
                {
                    t.GetComponent<C_ButtMenuItem>().isActive = false;
                }
                hit.collider.gameObject.GetComponent<C_ButtMenuItem>().isActive = true;
            }



            // Whenever a collider was hit the slide starts, moving the panel exactly onto the slot
            // even when it was already close.
            StartCoroutine("f_Translate", new Vector3(slot * (panel_active_width / ml_Butt.Count), panel.transform.position.y, 0));
        }

    }
    void OnGUI()
     {
       if( Event.current.type == EventType.MouseDown )
       {
           // ml_Butt[0]'s parent is taken as the strip, so the list must hold at least one button.
           stripPosAtPress = ml_Butt[0].transform.parent.localPosition;
       }      

       // A strip moved more than 8 units between press and release clears every isActive flag, so
       // a drag never leaves a button chosen and the next tap only recentres.
       if( ((Event.current.type == EventType.MouseUp) && (Vector3.Distance(ml_Butt[0].transform.parent.transform.localPosition, stripPosAtPress) > 8))   )
       {

           foreach (var t in ml_Butt)
           {
               t.GetComponent<C_ButtMenuItem>().isActive = false;
           }

       }
       
       
     }
 


    IEnumerator f_Translate(Vector3 pos)
    {
        // The click sound plays only if the tapped button is not already enlarged; C_ButtMenuItem
        // scales the centred one to 1.3.
        if (hit.collider.gameObject.transform.localScale.x < 1.1f) mv_audio.Play();
        while (Vector3.Distance(panel.transform.localPosition, pos) > 0.05f)
        {
           
            // At 500 units per second, a 190-unit slide takes about 0.38 s.
            panel.transform.localPosition = Vector3.MoveTowards(panel.transform.localPosition, pos, 500f * Time.deltaTime);
            
            yield return null;
        }
        if (Vector3.Distance(panel.transform.localPosition, pos) < 0.05f)
        {
            access = true;

            foreach (var t in ml_Butt)
            {
                t.GetComponent<C_ButtMenuItem>().isActive = false;
            }
            // hit may have changed during the slide; only its current collider is marked active.
            if (hit.collider)
            {
                hit.collider.gameObject.GetComponent<C_ButtMenuItem>().isActive = true;
            }


        }
    }
    /// <summary>
    /// Shows the loading image and a full-screen ad, then loads the scene asynchronously while
    /// turning clock by -90° per second about z; yielding a plain value waits one frame.
    /// </summary>
    public IEnumerator c_Rotate(string level)
    {
        
        image.SetActive(true);
        ManagerGoogle.Instance.ShowFullscreenBanner();
        AsyncOperation async = Application.LoadLevelAsync(level);
        while (!async.isDone)
        {
            
            Debug.Log(async.isDone);
            clock.transform.eulerAngles += new Vector3(0,0,-90)*Time.deltaTime;
            
            yield return true;
        }
       
    }

    void CheckPos(Vector3 lastpos, Vector3 newpos, float delta)
    {
        if (Vector3.Distance(lastpos, newpos) > delta)
        {
            mv_audio.Play();
        }
    }

    /// <summary>
    /// Index 0 holds the Russian sprite and index 1 the English one; any other locale keeps the
    /// current sprite.
    /// </summary>
    private void f_CheckLang()
    {
        
        switch (Localization.Local)
        {

            case Local.RUS:
                
                mv_inscription.GetComponent<SpriteRenderer>().sprite =ml_LangSprite[0];

                break;
            case Local.ENG:

               
                mv_inscription.GetComponent<SpriteRenderer>().sprite = ml_LangSprite[1];

                break;

        }
    }


}
