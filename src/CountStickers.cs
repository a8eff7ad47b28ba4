/*
 * Writes a number into a UI text. It also reveals the counter object: on later showings it grows
 * from zero over half a second with a bounce, while the first showing appears at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CountStickers : MonoBehaviour 
{
    //-Editable
    public Text textCount;

    //-Normal
    int count;
    #region Normal
    public void PrintCount(int value)
    {
        textCount.text = value.ToString();
        count = value;
    }
    public void ShowCountSticker(bool first)
    {
        gameObject.SetActive(true);
        if(first==false)
        {
            gameObject.transform.localScale = Vector2.zero;

            gameObject.transform.DOScale(Vector2.one, 0.5f).SetEase(Ease.InBounce);
        }
    }
    #endregion
}
