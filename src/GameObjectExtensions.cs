/*
 * Reorders a GameObject's direct WorldPositonLabel children. Compare places active labels first,
 * then farther labels before nearer ones by distance to the main camera, so nearer labels get
 * later sibling indices. Each label's Priority is added to its sorted index.
 */
using UnityEngine;
using System.Linq;

public static class GameObjectExtensions {
    public static void SortChildren(this GameObject o) {
        var t = o.GetComponentsInChildren<WorldPositonLabel>(false).ToList();
        // Labels nested deeper than direct children are dropped.
        t.RemoveAll(t1 => t1.transform.parent != o.transform);
        t.Sort(Compare);

        for(int i = 0; i < t.Count(); i ++) {
            // A label sorted to index 2 with Priority 1 becomes sibling 3.
            t[i].transform.SetSiblingIndex(i + t[i].Priority);
        }
    }

    static int Compare(WorldPositonLabel lhs, WorldPositonLabel rhs) {
        if(lhs == rhs) {
            return 0;
        }

        // Comparing rhs to lhs puts active labels before inactive ones.
        var activeResult = rhs.gameObject.activeInHierarchy.CompareTo(lhs.gameObject.activeInHierarchy);

        if(activeResult != 0) {
            return activeResult;
        }

        var l = Vector3.Distance (lhs.WorldPosition, Camera.main.transform.position);
        var r = Vector3.Distance (rhs.WorldPosition, Camera.main.transform.position);  

        // A larger distance sorts first, so the order is descending by distance.
        if(l < r) {
            return 1;
        }
        if(l > r) {
            return -1;
        }

        return 0;
    }
}
