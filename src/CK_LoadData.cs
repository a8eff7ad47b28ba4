/*
 * Static helpers that load assets from Unity Resources paths, either one asset or every asset of a
 * type.
 */
using UnityEngine;
using System.Collections.Generic;

public class CK_LoadData : MonoBehaviour
{

    public static T f_LoadData<T>(string path) where T : Object
    {
        // The `as T` cast yields null when the path holds no asset or the asset is not a T.
        return Resources.Load(path) as T;
    }
    public static void f_LoadData<T>(List<T> ml_List, string path) where T : Object
    {
        T[] images = Resources.LoadAll<T>(path);
        for (int i = 0; i < images.Length; i++)
        {
            ml_List.Add(images[i]);
        }
    }

    public static void f_LoadData<T>(T[] ml_List, string path) where T : Object
    {
        T[] images = Resources.LoadAll<T>(path);
    }



}
