/*
 * Mirrors a bullet visual horizontally and shifts it sideways by an offset that follows the new
 * facing.
 */
using UnityEngine;

public class S_B_PlatypusRex : S_BulletVisual {

	private Vector3 _flipRotation = new Vector3(-1, 1, 1);
	private Vector3 _newPos = new Vector3(-12, 0f, 0);

    public override void RepositionBullet()
    {
		transform.localScale = Vector3.Scale (transform.localScale, _flipRotation);
        // Example: scale (1,1,1) flips to (-1,1,1), turning offset (-12,0,0) into (12,0,0).
        _newPos = Vector3.Scale(_newPos, transform.localScale);
        transform.localPosition = transform.localPosition + _newPos;
    }
}
