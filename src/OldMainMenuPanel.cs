/*
 * Main menu panel that scales in or out with LeanTween, spins its Vortex child each frame and owns
 * the LoadingSlider that OoglyLoading reads every frame. TestingLoadingBar fills that slider,
 * fires the animator's NextTrigger and then calls OoglyLoading.SetIsLoadingDone, which starts the
 * sprite's shrinking exit.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OldMainMenuPanel : BasePanel
{
    [SerializeField]
    private float vortexRotateSpeed;

    private Transform Vortex;

    private OoglyLoading ooglyLoading;

    public Slider LoadingSlider;

    private Text Description;

    private MainMenuScriptableObject mainMenuScriptableObject;

    private GameObject ABLoaderRef;

    private Animator animator;

    protected override void OnStartAnimation(bool isShow)
    {
        if (isShow)
        {
            transform.localScale = Vector3.zero;
            LeanTween.scale(gameObject, new Vector2(0.6037828f, 0.6037828f), 2.0f );
        }
        else
        {
            transform.localScale = Vector3.one;

            // Only hiding calls OnEndAnimation, from the tween's completion callback.
            LeanTween.scale(gameObject, Vector3.zero, 0.3f).setOnComplete(() => {
                OnEndAnimation(isShow);
            });
        }
    }




    
    // Use this for initialization
    void Awake () {
        Vortex = transform.Find("Vortex");
        ooglyLoading = transform.Find("OoglyLoading").GetComponent<OoglyLoading>();

        LoadingSlider = transform.Find("LoadingSlider").GetComponent<Slider>();
        LoadingSlider.value = 0;

        Description = transform.Find("Description").GetComponent<Text>();

        animator = GetComponent<Animator>();

        Initialize();
    }


    private void Update()
    {
        // Scaled by Time.deltaTime, so the speed is vortexRotateSpeed degrees per second at any
        // frame rate.
        Vortex.Rotate(0, 0, -vortexRotateSpeed * Time.deltaTime);
    }

    private void Initialize()
    {
        StartCoroutine(LetTheABConsumeYou());
    }



    private System.Collections.IEnumerator LetTheABConsumeYou()
    {
        yield return new WaitForSeconds(3);
    }

    public IEnumerator StartGame()
    {
        Debug.Log("Start Game");
        animator.SetTrigger("NextTrigger");
        // Waits as long as the first clip on layer 0 of OoglyLoading's animator; the [0] index
        // throws if no clip is playing.
        yield return new WaitForSeconds(gameObject.transform.FindChild("OoglyLoading").GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.length);
    }

    private System.Collections.IEnumerator TestingLoadingBar()
    {
        yield return new WaitForSeconds(1);

        while(LoadingSlider.value < 1)
        {
            // Each resume adds that frame's deltaTime, so at 60 fps the bar gains about 0.017 per
            // step and fills in roughly one second.
            LoadingSlider.value += Time.deltaTime;
            yield return new WaitForSeconds(0.01f);
        }

        animator.SetTrigger("NextTrigger");
        ooglyLoading.SetIsLoadingDone();

    }

}
