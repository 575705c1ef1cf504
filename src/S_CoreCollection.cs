/*
 * Component that only holds an array of core container transforms.
 */
using UnityEngine;
using UnityEngine.UI;

public class S_CoreCollection : MonoBehaviour
{
    public Transform[] coreCollectionContainer;
}
