/*
 * A tappable card in a matching game that flips with DOTween. A face-down card that Carte allows
 * turns to 180 degrees on Y, then becomes active and reports indecator and number to
 * Carte.CheckCarte. A flipped, active card turns back to 0 degrees and clears both flags. Taps
 * before Carte starts, or while Carte runs its next process, return false.
 */
using UnityEngine;
using DG.Tweening;

public class CarteElement : InputBase
{
    public GameObject rubashka;
    public SpriteRenderer image;
    int number;
    int indecator;
    public bool active;
    public int numberActive;    

    bool radio = false;


    //функции доступа
    public int Number
    {
        get { return number; }
        set { number = value;}
    }
    public int NumberActive
    {
        get { return numberActive; }
        set { numberActive = value; }
    }
    public bool Active
    {
        get { return active; }
        set { active = value; }
    }
    public bool Radio
    {
        get { return radio; }
        set { radio = value; }
    }
    public int Indecator
    {
        get { return indecator; }
        set { indecator = value; }
    }
    public Sprite Image
    {
        get { return image.sprite; }
        set { image.sprite = value; }
    }
    
    //функция нажатия
    public override bool OnTouchDown(Vector2 point)
    {
        if (!Carte.Instance.Start) return false;
        if (Carte.Instance.ActiveNextProcess) return false;
        if (!radio)
        {            
            if (!active)
            {
                if (!Carte.Instance.CountActiveCard()) return false;
                // The flip is gated by radio, set as the flip starts, so taps during the
                // half-second rotation are ignored and CheckCarte runs once per flip.
                radio = true;
                // active changes only when the rotation completes, so CheckCarte sees the card
                // face up.
                transform.DOLocalRotate(new Vector3(0, 180, 0), 0.5f).SetEase(Ease.OutSine).OnComplete(()=>{active = true;Carte.Instance.CheckCarte(indecator, number);});
            }
        }
        else
            if (active)
            {
                transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutSine).OnComplete(() => { active = false; radio = false; });         
            }
        // Returns true even when nothing moved, for example while radio is set but the first flip
        // hasn't completed yet.
        return true;
    }
}
