/*
 * Asset wrapping an array of tutorial data load paths.
 */
using UnityEngine;

public class SO_TutorialDataLoadPathData : ScriptableObject
{
    public TutorialDataLoadPath[] loadPathData;
}
