/*
 * Destroys its own GameObject delay seconds after Start runs.
 */
using UnityEngine;

public class S_DelayDestroy : MonoBehaviour
{
    public float delay;

    private void Start()
    {
        Destroy( gameObject, delay );
    }
}
