/*
 * Extension that reorders all descendants of an object, active ones first and then by descending
 * local z, and writes each one's place in that order to its sibling index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class C_Panel
{
    public static void SortChildren(this GameObject o)
    {
        // Includes inactive descendants at every depth; the root itself is removed afterwards.
        List<Transform> children = o.GetComponentsInChildren<Transform>(true).ToList();
        children.Remove(o.transform);
        children.Sort(Compare);
        for (int i = 0; i < children.Count; ++i)
            children[i].SetSiblingIndex(i);
    }

    private static int Compare(Transform lhs, Transform rhs)
    {
        if (lhs == rhs)
        {
            return 0;
        }
        int compare = rhs.gameObject.activeInHierarchy.CompareTo(lhs.gameObject.activeInHierarchy);
        if (compare != 0)
        {
            return compare;
        }
        // Larger z sorts first, so z 5 comes before z 2; items with equal keys may change order
        // because List.Sort is not stable.
        if (lhs.localPosition.z < rhs.localPosition.z)
        {
            return 1;
        }
        if (lhs.localPosition.z > rhs.localPosition.z)
        {
            return -1;
        }
        return 0;
    }
}
