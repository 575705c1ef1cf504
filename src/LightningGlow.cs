using UnityEngine;

public class LightningGlow : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Draws above renderers with lower order in the same sorting layer.
        GetComponent<MeshRenderer>().sortingOrder = 223;
        
    }
}
