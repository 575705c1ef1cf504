/*
 * Declares a MonoBehaviour with no members, so it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnPointerClickStopScroll : MonoBehaviour
{

}
