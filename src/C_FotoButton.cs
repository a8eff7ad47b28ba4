/*
 * Only marks which C_FotoEnum.mode this button stands for; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class C_FotoButton : MonoBehaviour
{
    public C_FotoEnum.mode button;
    void Start ()
	{
	
	}
	
	void Update () {
	
	}

    
}
