/*
 * Inspector data holder pairing a C_FotoEnum.two value with a card id list and an AnimalSettings
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_AnimalButtTwo : MonoBehaviour
{
    public C_FotoEnum.two butt;
    public List<int> mv_CardsId=new List<int>();
    public List<AnimalSettings> mv_CardsSettings=new List<AnimalSettings>();
}


/// <summary>
/// Serializable, so each entry's two ints show and are saved inside those lists.
/// </summary>
[System.Serializable]
public class AnimalSettings
{
 public int index;
 public int soundIndex;
}
