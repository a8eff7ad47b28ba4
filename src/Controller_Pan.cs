using UnityEngine;

/// <summary>
/// An empty component with no behaviour.
/// </summary>
public class Controller_Pan : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
