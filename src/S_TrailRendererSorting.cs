/*
 * At Start, any LineRenderer or TrailRenderer on this object is put in the Background sorting
 * layer at order 1200; either renderer may be absent.
 */
using UnityEngine;

public class S_TrailRendererSorting : MonoBehaviour {

	void Start () {
		LineRenderer line = GetComponent<LineRenderer>();
		if(line != null){
			line.sortingLayerName = "Background";
			line.sortingOrder = 1200;
		}

		TrailRenderer tr = GetComponent<TrailRenderer>();
		if (tr != null){
			tr.sortingLayerName = "Background";
			tr.sortingOrder = 1200;
		}
	}
}
