/*
 * Each dot reports touches to the shared Contours controller, which holds all drawing state. The
 * first press after Init picks the start dot. Moves over neighbouring dots then advance the active
 * index one step at a time, wrapping from the last index to 0. A backward move from start 0
 * reverses the order, and a second move over the goal dot sets Finish.
 */
using UnityEngine;

public class Point : InputBase
{
    ///---Editable---///
    #region Editable
    private int number;
    private GameObject textNumber;
    #endregion

    ///---Value---///
    #region Value
    public int Number
    {
        get { return number; }
        set { number = value; }
    }
    #endregion
    public void SetTextNumber(GameObject ob)
    {
        textNumber = ob;
        textNumber.GetComponent<TextMesh>().text = "0";
        textNumber.SetActive(false);
    }
    private void ActiveNumberText()
    {

    }
    #region InputBase
    public override bool OnTouchDown(Vector2 point)
    {
        Contours.Instance.Start = true;
        Contours.Instance.ActiveTouch = true;
        // Only the first press picks the start; later presses just resume touching. The goal is
        // the number before the start, wrapping round: with 5 dots, pressing 0 gives goal 4, and
        // pressing 2 gives goal 1.
        if (Contours.Instance.ActiveNumber == -1)
        {
            Contours.Instance.FirstPointNumber = number;
            Contours.Instance.LastPointNumber = number - 1;
            if (Contours.Instance.LastPointNumber == -1)
            {
                Contours.Instance.LastPointNumber = Contours.Instance.CountPoint - 1;
            }
            Contours.Instance.ActiveNumber = number;
            ActiveNumberText();
        }
        return true;
    }
    public override bool OnTouchUp(Vector2 point)
    {
        Contours.Instance.ActiveTouch = false;
        return true;
    }
    public override bool OnTouchMove(Vector2 point)
    {
        if (!Contours.Instance.Start)
        {
            return false;
        }
        Contours.Instance.ActiveTouch = true;
        // Finishing needs two moves over the goal: the step branch below first makes the goal
        // active, and the next move lands here.
        if (number == Contours.Instance.LastPointNumber && Contours.Instance.ActiveNumber == Contours.Instance.LastPointNumber)
        {
            Contours.Instance.once = true;
            Contours.Instance.Finish = true;
            Contours.Instance.CentrPositionsLine(number);
            return true;
        }
        // Wraps from the last dot to dot 0, closing the line through CentrPositionsLine(0).
        if (Contours.Instance.ActiveNumber == Contours.Instance.CountPoint - 1 && number == 0)
        {
            Contours.Instance.once = true;
            Contours.Instance.CentrPositionsLine(0);
            Contours.Instance.ActiveNumber = 0;
            ActiveNumberText();
            return true;
        }
        if (Contours.Instance.ActiveNumber == number - 1)
        {
            Contours.Instance.once = true;
            Contours.Instance.CentrPositionsLine(number);
            Contours.Instance.ActiveNumber = number;
            ActiveNumberText();
            return true;
        }
        // Backward drawing is allowed only from start 0 before any step. Moving onto the last dot
        // reverses the order via Takeover, after which this dot has number 0 and becomes the
        // active dot.
        if (Contours.Instance.ActiveNumber == Contours.Instance.FirstPointNumber && Contours.Instance.FirstPointNumber == 0 && number == Contours.Instance.CountPoint - 1)
        {
            Contours.Instance.Direction = true;
            Contours.Instance.Takeover();
            Contours.Instance.ActiveNumber = 0;
            ActiveNumberText();
            Contours.Instance.CentrPositionsLine(number);
            return true;
        }
        return false;
    }
    #endregion
}
