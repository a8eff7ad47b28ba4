/*
 * Scales a button down on press and back on release, returning its type.
 */
using UnityEngine;

public class C_ButtonType : MonoBehaviour {
	public C_Enums.ButtonType me_ButtonType;

	private Vector3 m_Scale;

	// Use this for initialization
	void Start () {
		m_Scale = transform.localScale;
	}

	public C_ButtonType f_StartScaleDown()
	{
		// Pressing shrinks x and y to 90 % and sets z to 0; f_StartScaleUp restores the scale
		// saved in Start.
		transform.localScale = new Vector3 (transform.localScale.x * 0.9f,transform.localScale.y * 0.9f,0);
		return this;
	}

	public C_Enums.ButtonType f_StartScaleUp()
	{
		transform.localScale = m_Scale;
		return me_ButtonType;
	}
}
