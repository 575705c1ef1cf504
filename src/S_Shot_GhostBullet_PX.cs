/*
 * Component whose Start and Update are empty, so attaching it adds no behavior.
 */
using UnityEngine;

public class S_Shot_GhostBullet_PX : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
