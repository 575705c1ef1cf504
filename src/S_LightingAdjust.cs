/*
 * Makes an object act as a wobbling joint between two Line objects. Each frame it bobs up and down
 * and moves Head's B end and Tail's A end to its own position. It destroys itself once either
 * endpoint is gone.
 */
using UnityEngine;

public class S_LightingAdjust : MonoBehaviour
{
    public GameObject Head;
    public GameObject Tail;
    float delta;


    public void Initialize(GameObject a, GameObject b)
    {
        Head = a;
        Tail = b;
    }

    // Update is called once per frame
    void Update()
    {
        // delta grows by 60 radians per second, so the sine below changes very fast and the joint
        // jitters rather than sways.
        delta += Time.deltaTime * 60;

        transform.position += new Vector3(0, Mathf.Sin(delta) / 30, 0);

        if(Head == null || Tail == null)
        {
            Destroy(gameObject);
            return;
        }

        // Only Head's Line is checked, but Tail's is also used.
        if (Head.GetComponent<Line>() != null)
        {
            Head.GetComponent<Line>().B = transform.position;
            Tail.GetComponent<Line>().A = transform.position;

            Head.GetComponent<Line>().Initialize();
            Tail.GetComponent<Line>().Initialize();
        }
    }
}
