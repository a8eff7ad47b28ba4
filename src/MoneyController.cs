using UnityEngine;
using DG.Tweening;

/// <summary>
/// The unlock table of the locked mini-games. Its yes button leads to the purchase of the full
/// version; nothing is unlocked here.
/// </summary>
public class MoneyController : MonoBehaviour
{
    public static MoneyController Instance;
    public GameObject table;
    public MiniGame ActiveMiniGame;
    /// <summary>
    /// True from the table's showing until its hiding has finished.
    /// </summary>
    public bool TableActive;

    void Awake()
    {
        Instance = this;
    }

    public void UnBlockMininGame(int number)
    {
        table.SetActive(true);
        TableActive = true;
    }

    /// <summary>
    /// The same purchase as the purchase button's.
    /// </summary>
    public void TableButtonYes()
    {
        new ButtonController().PurchaseButton();
    }

    /// <summary>
    /// Shrinks the table away, then turns the pressed button's collider back on.
    /// </summary>
    public void HideTable(CircleCollider2D button)
    {
        Vector3 scale = table.transform.localScale;
        table.transform.DOScale(Vector3.zero, 0.3f).OnComplete(() =>
        {
            table.SetActive(false);
            table.transform.localScale = scale;
            button.enabled = true;
            TableActive = false;
        });
    }
}
