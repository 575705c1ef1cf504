/*
 * Base component for a bullet's visual object; RepositionBullet does nothing here and is virtual
 * so subclasses can override it.
 */
using UnityEngine;

public class S_BulletVisual : MonoBehaviour {

    public virtual void RepositionBullet () {}
}
