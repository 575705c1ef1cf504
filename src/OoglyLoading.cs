/*
 * Animates a loading sprite: each frame it circles its parent's anchor origin and pulses in scale
 * until OldMainMenuPanel calls SetIsLoadingDone. After that the circle shrinks, the sprite scales
 * down with it, and the level-select scene loads once the scale is small enough.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OoglyLoading : MonoBehaviour {
    [Header("Scaling")]
    [SerializeField]
    private float scaleSpeed;
    [SerializeField]
    public float minScale;   
    [SerializeField]
    private Vector3 target;
    private float scale;
    private Vector3 vecScale; 


    [SerializeField]
    private float moveSpeed;

    [SerializeField]
    private float moveToDoorSpeed;

    [SerializeField]
    private float randomX;

    private float randomY;

    private Vector2 vec2;
    private Vector3 pos;

    private RectTransform rt;

    private Vector3 targetPosition;

    private bool isLoadingDone;

    private float delta;

    private OldMainMenuPanel mainMenuPanel;

    private Animator animator;

    float radius = 800f;

    float total = 800f;

    void Awake()
    {
        rt = GetComponent<RectTransform>();
        targetPosition = transform.parent.Find("Target").GetComponent<RectTransform>().anchoredPosition;
        mainMenuPanel = transform.parent.GetComponent<OldMainMenuPanel>();
        animator = FindObjectOfType<OldMainMenuPanel>().GetComponent<Animator>();
    }

    public void SetIsLoadingDone()
    {
        isLoadingDone = true;
    }

    void Update () {
        float currentSliderVal = FindObjectOfType<OldMainMenuPanel>().LoadingSlider.value;

        delta += Time.deltaTime;

        // delta is used as an angle in radians, so one lap takes about 6.28 s.
        rt.anchoredPosition = new Vector2(Mathf.Sin(delta) * radius, Mathf.Cos(delta) * radius);

        if(isLoadingDone)
        {
            // Radius falls by total/2.4 per second (800 to 0 in 2.4 s), so scale = radius/total
            // passes 0.07 after about 2.23 s.
            radius -= (total/ 2.4f) * Time.deltaTime;

            if(scale > 0.07f)
            {
                scale = radius / total;
                vecScale.x = scale;
                vecScale.y = scale;

                rt.localScale = vecScale;

                animator.SetTrigger("NextTrigger");
                
            }
            else
            {
                SceneManager.LoadScene("02_LevelSelect");
            }

            // Disables Update once the sprite is at least 20 units nearer the origin than Target.
            if(rt.anchoredPosition.magnitude - targetPosition.magnitude <= -20f)
            {
                enabled = false;
            }

          
        }
        else
        {
            // PingPong runs 0 to 1 and back, so with minScale 0.2 the scale cycles between 1.2 and
            // 0.2.
            scale = 1 - Mathf.PingPong(Time.time * scaleSpeed, 1) + minScale;
            vecScale.x = scale;
            vecScale.y = scale;

            rt.localScale = vecScale;
        }
    }

    
}
