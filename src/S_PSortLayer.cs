using UnityEngine;

public class S_PSortLayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Moves the particle renderer onto the "Particles" sorting layer so it draws above UI
		// sprites ordered by layer.
		GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "Particles";
	}
}
