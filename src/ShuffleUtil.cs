/*
 * Random helpers for shuffled ranges and lists, random subsets and single random picks, with
 * extension wrappers over the same methods. Each shuffle moves a randomly chosen remaining element
 * into a new list, so the input list keeps its order.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public static class ShuffleUtil
{
    public static List<int> List(int start, int len)
    {
        List<int> randomList = new List<int>();

        // List(3, 4) shuffles 3, 4, 5, 6 into an order such as 5, 3, 6, 4.
        List<int> orderedList = Enumerable.Range(start, len).ToList<int>();
        int randomIndex = 0;
        
        while (orderedList.Count > 0)
        {
            randomIndex = UnityEngine.Random.Range(0, orderedList.Count);
            randomList.Add(orderedList[randomIndex]);
            orderedList.RemoveAt(randomIndex); 
        }

        return randomList;
    }

    public static List<E> Sort<E>(List<E> inputList)
    {
        List<E> resultList = new List<E>();
        List<E> copyList = new List<E>(inputList);

        System.Random r = new System.Random();

        while (copyList.Count > 0)
        {
            int randomIndex = r.Next(0, copyList.Count);
            resultList.Add(copyList[randomIndex]);
            copyList.RemoveAt(randomIndex);
        }

        return resultList;
    }

    public static List<E> Range<E>(List<E> list, int count)
    {
        // Takes the first count items of a shuffled copy, capped at the list size: asking for 5 of
        // 3 items returns all 3.
        return Sort<E>(list).GetRange(0, Math.Min(count, list.Count));
    }

    /* Extensions */

    public static E Get<E>(List<E> list)
    {
        // An empty list gives index 0, which throws.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static E RandomGet<E>(this List<E> list)
    {
      return Get(list);
    }

    public static E RandomGet<E>(this List<E> list, int seed)
    {
        // The same seed and list length always pick the same element.
        return list[new System.Random(seed).Next(0, list.Count)];
    }

    public static List<E> RandomRange<E>(this List<E> list, int count)
    {
      return Range(list, count);
    }

    public static List<E> RandomClone<E>(this List<E> list)
    {
      return Sort(list);
    }

    public static E RandomGet<E>(this E[] array)
    {
        System.Random rnd = new System.Random();
        return array[rnd.Next(0, array.Length)];
    }

}
