/*
 * Controls the start screen. Start clears the stored "admob" key, registers the static Instance,
 * hides the small banner, then sets the ad-removal button, the title sprite and SoundController
 * playback of sounds 1 to 3. Buttons play a sound from a child of mv_menu_buttons and then load
 * the menu, open store pages or slide the shop panel; Escape quits.
 */
using Assets._Scripts.All;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class C_StartGame : MonoBehaviour
{
    public GameObject mv_canvas_shop;
    public GameObject mv_dark;
    public GameObject mv_menu_buttons;
    public static C_StartGame Instance;
    public GameObject admobButton;
    public GameObject mv_inscription;
    public List<Sprite> ml_LangSprite = new List<Sprite>();
    

    void Start ()
    {
      
        PlayerPrefs.DeleteKey("admob");
        // Set in Start, so other scripts such as C_PushInTime can read it only after this object
        // has started.
        Instance = this;

        ManagerGoogle.Instance.HideSmallBanner();
        
        f_CheckAdmob();
        f_CheckLang();
        SoundController.Instance.f_PlaySound(new[] {1, 2, 3}, true, 5f);
    }
	
	
	void Update () {
        f_ButtonController();
    }

    private void f_ButtonController()
    {
        if (Input.GetKey(KeyCode.Escape))
        {

            Application.Quit();

        }
    }


    public void f_Rate()
    {
        // Child 0 plays for f_Play, child 1 for f_Shop and the other store link, child 2 here.
        mv_menu_buttons.transform.GetChild(2).GetComponent<AudioSource>().Play();
        Application.OpenURL("market://details?id=com.example.masha_and_the_bear_mini");
       
    }
    
    public void f_Obtavel()
    {
         mv_menu_buttons.transform.GetChild(1).GetComponent<AudioSource>().Play();
        
        Application.OpenURL("market://search?q=pub:Sample+Studio");
        
    }


    public void f_Play()
    {
        mv_menu_buttons.transform.GetChild(0).GetComponent<AudioSource>().Play();
        ManagerGoogle.Instance.ShowFullscreenBanner();
        Application.LoadLevel("mainmenu");


    }
    
    public void f_Shop()
    {
        mv_menu_buttons.transform.GetChild(1).GetComponent<AudioSource>().Play();
        mv_dark.SetActive(true);
        // The shop slides to world y 0 in 0.5 s over the dark overlay; f_Close sends it back to y
        // 10.
        mv_canvas_shop.transform.DOMoveY(0,0.5f);


    }
    public void f_Close()
    {
        mv_canvas_shop.transform.GetChild(1).GetComponent<AudioSource>().Play();
        mv_canvas_shop.transform.DOMoveY(10, 0.5f);
        mv_dark.SetActive(false);

    }

    public void f_NoAdmob()
    {

        BillingManager.Instance.Purchase("admob");
        // The check runs right after the purchase call, so the button hides here only if "admob"
        // is already stored as 1 by then.
        f_CheckAdmob();

    }

    private void f_CheckAdmob()
    {
        // A missing key reads as 0, so the button stays visible.
        if (PlayerPrefs.GetInt("admob") == 1)
        {
            admobButton.SetActive(false);
        }
    }

    private void f_CheckLang()
    {

        switch (Localization.Local)
        {

            case Local.RUS:

                mv_inscription.GetComponent<SpriteRenderer>().sprite = ml_LangSprite[0];

                break;
            case Local.ENG:


                mv_inscription.GetComponent<SpriteRenderer>().sprite = ml_LangSprite[1];

                break;

        }
    }
}
