/*
 * Holds per-bubble state for C_BubbleGC: the home position taken at Start, a flag set while the
 * bubble flies, and a random speed from 0.5 to 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class C_Bubble : MonoBehaviour
{
    public Vector3 mv_startPos = Vector3.zero;
    public bool isBusy;
    public float speed;
    public List<ParticleSystem> ml_Particle1 = new List<ParticleSystem>();
    public List<ParticleSystem> ml_Particle2 = new List<ParticleSystem>();


    void Start()
    {
        mv_startPos = transform.position;
        speed = Random.Range(0.5f, 1f);
    }

    void Update()
    {
    }
}
