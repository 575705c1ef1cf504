/*
 * Returns a new list holding the given elements in random order, leaving the input unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ListHelper 
{
    /// <summary>
    /// Suffle the index of the list
    /// </summary>
    public static List<T> SuffleList<T>(List<T> list){
        // Each pass draws an index in [0, Count), since the int Range overload excludes its
        // maximum, and moves that element to the result until none remain.
        List<T> tempList = new List<T>(list);
        List<T> returnVal = new List<T>();
        int randVal = -1;
        while (tempList.Count > 0)
        {
            randVal = UnityEngine.Random.Range(0, tempList.Count);
            returnVal.Add(tempList[randVal]);
            tempList.RemoveAt(randVal);
        }

        return returnVal;
    }

    /// <summary>
    /// Same shuffle for an array input; an empty array gives an empty list.
    /// </summary>
    public static List<T> SuffleList<T>(T[] list){
        List<T> tempList = new List<T>(list);
        List<T> returnVal = new List<T>();
        int randVal = -1;
        while (tempList.Count > 0)
        {
            randVal = UnityEngine.Random.Range(0, tempList.Count);
            returnVal.Add(tempList[randVal]);
            tempList.RemoveAt(randVal);
        }

        return returnVal;
    }
}
