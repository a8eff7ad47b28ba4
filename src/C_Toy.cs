/*
 * Toy for the basket game. f_Move drags it toward the pointer, and when C_BubbleGC.upMouse is set
 * while it touches a "basket" trigger it is counted, frozen and snapped to its slot. The static up
 * turns true when C_BubbleGC.toys_count reaches 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_Toy : MonoBehaviour
{

    public int id;
    public List<Vector3> ml_ToysBusPos = new List<Vector3>();
    public bool block=true;
    public static bool up = false;


    // Use this for initialization
    void Start()
    {

        // up is shared by every toy, so each toy's Start resets it for the scene.
        up = false;
    }
    void OnTriggerStay(Collider other)
    {

        print(C_BubbleGC.upMouse);
        if (C_BubbleGC.upMouse)
        {
            if ((other.gameObject.CompareTag("basket")))
            {

                print("lol");
                // Disabling the BoxCollider below stops further trigger calls, so each toy is
                // counted and listed once.
                C_BubbleGC.toys_count--;
                gameObject.GetComponent<Rigidbody>().useGravity = false;
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
                
                 gameObject.GetComponent<BoxCollider>().enabled = false;
                
                
                    f_SetPosition(gameObject, id);
                    C_BubbleGC.ml_ToysBasket.Add(gameObject);
                
                
                if (C_BubbleGC.toys_count == 0)
                {
                 
                    up = true;
                   

                }


            }
            
        }
    }
    public void f_SetPosition(GameObject gmo, int id)
    {
        gameObject.GetComponent<AudioSource>().Play();
        // An id from 1 to 6 selects ml_ToysBusPos[id - 1] from gmo's own C_Toy, so id 3 uses entry
        // 2; any other id leaves the position unchanged, while the sound always plays from this
        // object.
        switch (id)
        {


            case 1:
                gmo.transform.localPosition = gmo.GetComponent<C_Toy>().ml_ToysBusPos[0];
                break;

            case 2:
                gmo.transform.localPosition = gmo.GetComponent<C_Toy>().ml_ToysBusPos[1];
                break;

            case 3:
                gmo.transform.localPosition = gmo.GetComponent<C_Toy>().ml_ToysBusPos[2];
                break;

            case 4:
                gmo.transform.localPosition = gmo.GetComponent<C_Toy>().ml_ToysBusPos[3];
                break;

            case 5:
                gmo.transform.localPosition = gmo.GetComponent<C_Toy>().ml_ToysBusPos[4];
                break;

            case 6:
                gmo.transform.localPosition = gmo.GetComponent<C_Toy>().ml_ToysBusPos[5];
                break;



        }

    }
    public void f_Move()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // At 60 fps the factor is about 0.17, so each frame covers roughly 17% of the remaining
        // gap to the pointer, keeping z.
        this.transform.position =Vector3.Lerp( this.transform.position ,new Vector3(ray.origin.x, ray.origin.y, transform.position.z),Time.deltaTime*10);
    }

}
