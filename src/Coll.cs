using UnityEngine;

/// <summary>
/// On touch release, asks the gallery's current sticker, if any, to check its position.
/// </summary>
public class Coll : InputBase
{
    public override bool OnTouchUp(Vector2 point)
	{
		if (Galery.Instance.CurentSticker)
		{
			Galery.Instance.CurentSticker.GetComponent<Sticker>().CheckPositions();
		}
		return true;
	}
}
