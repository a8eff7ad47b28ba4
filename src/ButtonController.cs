using UnityEngine;
using DG.Tweening;
using LitJson;
using UnityEngine.UI;

public class ButtonController : InputBase
{
    public enum Button
    {
        Sounds,
        Music,
        PlayContours,
        Settings,
        Pause,
        Resume,
        Menu,
        Restart,
        Purchase,
        ButtonHelp,
        PlayClearning,
        ButtonRate,
        ButtonMoreGames,
        ButtonClear,
        ButtonSaveMosaic,
        ButtonTableYes,
        ButtonTableNo,
        ButtonTableMenuYes,
        ButtonTableMenuNo,
        ButtonGalery,
        ButtonAddSticker,
        PlayAssociation,
        Levels,
        LevelcSave,
        ColoringNext,
        ColoringPrev,
    }
    public Button type;
    public Sprite[] sprites;
    public bool radio; //этот радио переключатель? который состоит из 4 спрайтов
    public AudioClip click_sound;
    public bool is_enabled = true;

    private SpriteRenderer button_renderer;
    private float swipePos;

    void Awake()
    {
        button_renderer = gameObject.GetComponent<SpriteRenderer>();
    }
    void Start()
    {
        Init();
    }
    public void Init()
    {
        if (radio)
        {
            if (type == Button.Music)
            {
                SwitchRadio(AudioController.IsMusicEnabled());
            }
            else if (type == Button.Sounds)
            {
                SwitchRadio(AudioController.IsSoundsEnabled());
            }
        }
        ButtonUp();
    }
    public void SetButtonState(bool enable)
    {
        is_enabled = enable;
        ButtonUp();
    }
    private void SwitchRadio(bool enable)
    {
        is_enabled = enable;
    }
    public void SoundsButton()
    {
        AudioController.EnableSounds(!AudioController.IsSoundsEnabled());
        SetButtonState(AudioController.IsSoundsEnabled());
    }
    public void MusicButton()
    {
        AudioController.EnableMusic(!AudioController.IsMusicEnabled());
        SetButtonState(AudioController.IsMusicEnabled());
    }
    public void ButtonSaveMosaic()
    {
    }
    public void ButtonRate()
    {
        #if UNITY_ANDROID
        Application.OpenURL("market://details?id=com.ValnoVik.KidsMiniGames");
        #endif
    }
    public void ButtonMoreGames()
    {
        #if UNITY_ANDROID
        Application.OpenURL("market://search?q=pub:Sample+Studio");
        #endif
    }
    public void HelpButton()
    {
    }
    public void Levels()
    {
        GameManager.Instance.LayoutTransition(GameManager.Scenes.Levels);
    }
    public void ButtonGalery()
    {
        GameManager.Instance.LayoutTransition(GameManager.Scenes.Galery);
    }
    public void ButtonClear()
    {
    }
    public void ColoringNext()
    {
    }
    public void ColoringPrev()
    {
    }
    public void ButtonTableYes()
    {
    }
    public void LevelsSave()
    {
    }
    public void ButtonTableNo()
    {
    }
    public void ButtonTableMenuYes()
    {
        GetComponent<CircleCollider2D>().enabled = false;
        MoneyController.Instance.TableButtonYes();
        MoneyController.Instance.HideTable(this.GetComponent<CircleCollider2D>());
        MoneyController.Instance.TableActive = true;
    }
    public void ButtonTableMenuNo()
    {
        GetComponent<CircleCollider2D>().enabled = false;
        MoneyController.Instance.TableActive = true;
        MoneyController.Instance.HideTable(this.GetComponent<CircleCollider2D>());
    }
    public void ButtonAddSticker()
    {
        Galery.Instance.AddSticker(this);
        this.gameObject.SetActive(false);
    }
    public void PlayButtonContours()
    {
        MoneyController.Instance.ActiveMiniGame = this.GetComponent<MiniGame>();
        GameManager.Instance.LayoutTransition(GameManager.Scenes.Contours);
        GameManager.Instance.RadioShowBanner = false;
    }
    public void PlayMosaicButton()
    {
        MoneyController.Instance.ActiveMiniGame = this.GetComponent<MiniGame>();
        GameManager.Instance.LayoutTransition(GameManager.Scenes.Mosaic);
        GameManager.Instance.RadioShowBanner = false;
    }
    public void PlayCarteButton()
    {
        MoneyController.Instance.ActiveMiniGame = this.GetComponent<MiniGame>();
        if (Carte.Instance != null) Carte.Instance.Level = 0; // the pairs game has its own scene: no Carte before it loads
        GameManager.Instance.LayoutTransition(GameManager.Scenes.Carte);
        GameManager.Instance.RadioShowBanner = false;
    }
    public void PlayClearningButton()
    {
        MoneyController.Instance.ActiveMiniGame = this.GetComponent<MiniGame>();
        GameManager.Instance.LayoutTransition(GameManager.Scenes.Cleaning);
        GameManager.Instance.RadioShowBanner = false;
    }
    public void PlayColoringButton()
    {
        MoneyController.Instance.ActiveMiniGame = this.GetComponent<MiniGame>();
        GameManager.Instance.LayoutTransition(GameManager.Scenes.Coloring);
        GameManager.Instance.RadioShowBanner = false;
    }
    public void PlayAssociation()
    {
        MoneyController.Instance.ActiveMiniGame = this.GetComponent<MiniGame>();
        GameManager.Instance.LayoutTransition(GameManager.Scenes.Association);
        GameManager.Instance.RadioShowBanner = false;
    }
    public void PlayColorMixingButton()
    {
        MoneyController.Instance.ActiveMiniGame = this.GetComponent<MiniGame>();
        GameManager.Instance.LayoutTransition(GameManager.Scenes.ColorMixing);
        GameManager.Instance.RadioShowBanner = false;
    }
    public void SettingsButton()
    {
    }
    public void MenuButton()
    {
        MoneyController.Instance.ActiveMiniGame = null;
        DOTween.KillAll();
        GameManager.Instance.LayoutTransition(GameManager.Scenes.Menu);
    }
    public void PauseButton()
    {
    }
    public void ResumeButton()
    {
    }
    public void ChangSprite(Sprite value1, Sprite value2)
    {
        sprites[0] = value1;
        sprites[1] = value2;
        GetComponent<SpriteRenderer>().sprite = value1;
        ButtonUp();
    }
    public void RestartButton()
    {
    }
    public void PurchaseButton()
    {
        #if UNITY_ANDROID
        Application.OpenURL("market://details?id=com.ValnoVik.peppa4in1Pro");
        #endif
    }

    
    public void OnButtonPress()
    {
        if (click_sound != null)
            AudioController.PlaySound(click_sound);
        else print("WARNING: Click sound is not attached to button '" + gameObject.name + "'");

        switch (type)
        {
            /////////////Sounds and Music/////////////
            case Button.Sounds:
                SoundsButton();
                break;
            case Button.Music:
                MusicButton();
                break;

            //////Play contours//////
            case Button.PlayContours:
                PlayButtonContours();
                break;

            ////////////////Settings/////////////////
            case Button.Settings:
                SettingsButton();
                break;

            ////////////////////In game conrols//////////////////
            case Button.Menu:
                MenuButton();
                break;
            case Button.Pause:
                PauseButton();
                break;
            case Button.Resume:
                ResumeButton();
                break;
            case Button.Restart:
                RestartButton();
                break;

            //////////////Purchase buttons//////////////
            case Button.Purchase:
                PurchaseButton();
                break;
            case Button.ButtonMoreGames:
                ButtonMoreGames();
                break;
            case Button.ButtonRate:
                ButtonRate();
                break;
            case Button.ButtonHelp:
                HelpButton();
                break;
            case Button.PlayClearning:
                PlayClearningButton();
                break;
            case Button.ButtonClear:
                ButtonClear();
                break;
            case Button.ButtonSaveMosaic:
                ButtonSaveMosaic();
                break;
            case Button.ButtonTableYes:
                ButtonTableYes();
                break;
            case Button.ButtonTableNo:
                ButtonTableNo();
                break;
            case Button.ButtonTableMenuYes:
                ButtonTableMenuYes();
                break;
            case Button.ButtonTableMenuNo:
                ButtonTableMenuNo();
                break;
            case Button.ButtonGalery:
                ButtonGalery();
                break;
            case Button.ButtonAddSticker:
                ButtonAddSticker();
                break;
            case Button.PlayAssociation:
                PlayAssociation();
                break;
            case Button.Levels:
                Levels();
                break;
            case Button.LevelcSave:
                LevelsSave();
                break;
            case Button.ColoringNext:
                ColoringNext();
                break;
            case Button.ColoringPrev:
                ColoringPrev();
                break;
        }
    }

    public void ButtonDown()
    {
        if (radio)
            button_renderer.sprite = is_enabled ? sprites[1] : sprites[3];
        else
            button_renderer.sprite = sprites[1];
    }
    public void ButtonUp()
    {
        if (radio)
            button_renderer.sprite = is_enabled ? sprites[0] : sprites[2];
        else
            button_renderer.sprite = sprites[0];
    }

    public override bool OnTouchDown(Vector2 point)
    {
        focus = true;
        InputManager.Instance.SetFocus(GetComponent<InputBase>());
        ButtonDown();
        switch (type)
        {
            case Button.PlayContours:
                swipePos = this.transform.position.x;
                LevelsController.Instance.RadioSwipe = true;
                LevelsController.Instance.GoToBack = false;
                break;
            case Button.PlayClearning:
                swipePos = this.transform.position.x;
                LevelsController.Instance.RadioSwipe = true;
                LevelsController.Instance.GoToBack = false;
                break;
        }
        return true;
    }
    public override bool OnTouchUp(Vector2 point)
    {
        if (focus)
        {
            focus = false;
            InputManager.Instance.RemoveFocus(GetComponent<InputBase>());
            ButtonUp();
            switch (type)
            {
                case Button.PlayContours:
                    if (Mathf.Abs(swipePos - this.transform.position.x) > 0.2f)
                    {
                        LevelsController.Instance.RadioSwipe = false;
                        LevelsController.Instance.GoToBack = true;
                        return false;
                    }
                    else if (is_enabled == false && type != Button.Music && type != Button.Sounds && !MoneyController.Instance.TableActive)
                    {
                        MoneyController.Instance.UnBlockMininGame(GetComponent<MiniGame>().MiniGameNumber);
                        LevelsController.Instance.RadioSwipe = false;
                        print("sraka");
                        return false;
                    }
                    break;
                case Button.PlayClearning:
                    if (Mathf.Abs(swipePos - this.transform.position.x) > 0.2f)
                    {
                        LevelsController.Instance.RadioSwipe = false;
                        LevelsController.Instance.GoToBack = true;
                        return false;
                    }
                    else if (is_enabled == false && type != Button.Music && type != Button.Sounds && !MoneyController.Instance.TableActive)
                    {
                        MoneyController.Instance.UnBlockMininGame(GetComponent<MiniGame>().MiniGameNumber);
                        LevelsController.Instance.RadioSwipe = false;
                        print("sraka");
                        return false;
                    }
                    break;
            }
            
            if (gameObject.GetComponent<Collider2D>().OverlapPoint(point))
            {
                OnButtonPress();
            }
        }
        return true;
    }
    public override bool OnTouchMove(Vector2 point)
    {
        if (focus)
        {
            if (gameObject.GetComponent<Collider2D>().OverlapPoint(point))
            {
                ButtonDown();
            }
            else
            {
                ButtonUp();
            }
        }
        return true;
    }
    public override bool OnTouchExit(Vector2 point)
    {
        focus = false;
        ButtonUp();
        return true;
    }
}
