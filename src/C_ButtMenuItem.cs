/*
 * Menu button that grows to 1.3 scale and plays the root object's sound when it comes within 1
 * unit of the centre marker, then shrinks back to 1 once it moves away; C_ContrButtMenu reads its
 * isActive and enab flags.
 */
using UnityEngine;
using DG.Tweening;

public class C_ButtMenuItem : MonoBehaviour
{
    public bool isActive;
    public int id;
    public bool enab;
    public bool once;
    public GameObject centre;
    void Start()
    {
        
    }
    void OnBecameVisible()
    {
      
        enabled = true;
    }
    void Update()
    {
        
        if (enabled)
        {
            enab =true;
        }
        if ((Vector3.Distance(transform.position, centre.transform.position)<= 1f)&&!once)
        {
            

            // once limits the grow tween and sound to one start per arrival, and DOKill first
            // stops any scale tween still running.
            once = true;
            transform.DOKill();
            transform.DOScale(1.3f, 0.5f).OnComplete(() =>
            {
                transform.root.GetComponent<AudioSource>().Play();
            });

        }
        else if (Vector3.Distance(transform.position, centre.transform.position) > 1f)
        {
           
            once = false;
            transform.DOKill();
            transform.DOScale(1, 0.5f);
        }

    }

    void dq()
    {
        transform.root.GetComponent<AudioSource>().Play();
        
    }
}
