using UnityEngine;

/// <summary>
/// A touch here calls Cleaning.NextLevel, which acts only after a finish.
/// </summary>
public class FonClearning : InputBase
{
		public override bool  OnTouchDown(Vector2 point)
		{
        
		Cleaning.Instance.NextLevel();
		return  true;
		}
}
