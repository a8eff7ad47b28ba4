/*
 * Inspector data holder: one C_FotoEnum.three value, a list of card ids and a list of
 * AnimalSettings.
 */
using UnityEngine;
using System.Collections.Generic;

public class C_AnimalButtThree : MonoBehaviour
{
    public C_FotoEnum.three butt;
    public List<int> mv_CardsId = new List<int>();
    public List<AnimalSettings> mv_CardsSettings = new List<AnimalSettings>();
}
