/*
 * Shows the grid's current combo count as floating UI text over this object's world position,
 * plays a match sound chosen by that count, then drifts the text upward and hides it. Initialize
 * must run before the object is enabled, because OnEnable reads the grid's counter and
 * PositionToWorldPos reads the canvas size. Initialize ends by activating the object, which
 * triggers OnEnable. Each enable starts LoopCoroutine, which in turn starts FloatUpAndDisappear.
 * The shared _lerp flag lets that timer switch the per-frame movement on and off. Deactivating the
 * object ends both coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class S_ComboTxt : MonoBehaviour
{
    private RectTransform _thisTrans, _canvasRef;
    private Text _comboText;
    private bool _lerp;
    private Vector3 _currentTransformPos, _lerpToTransformPos; //Lerp variables

    private C_Grid _controllerGrid;

    /// <summary>
    /// Rise in canvas units added to the starting anchor to form the lerp target.
    /// </summary>
    private float _lerpToYPos = 300f;
    private float _lerpDuration = 2.0f;
    private float _lerpSpeed = 0.5f;

    private void Awake()
    {
        _thisTrans = GetComponent<RectTransform>();
        _comboText = gameObject.GetComponent<Text>();
    }

    private void Start()
    {
        PositionToWorldPos();
    }

    public void Initialize(C_Grid controllerGrid)
    {
        _controllerGrid = controllerGrid;
        _canvasRef = _controllerGrid.controllerGridUITransform.GetComponent<RectTransform>();

        gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        _comboText.text = "X" + _controllerGrid.ComboMatchCounter;
        ComboCounterSFX();
        PositionToWorldPos();
        StartCoroutine(LoopCoroutine());
    }

    /// <summary>
    /// Counts 2 through 8 map to rising sound steps. Any other count, including 0, 1 or anything
    /// above 8, falls to the default and plays the same highest step as 8.
    /// </summary>
    private void ComboCounterSFX()
    {
        if (Locator.AudioManager == null)
        {
            return;
        }

        // Play audio
        switch (_controllerGrid.ComboMatchCounter)
        {
            case 2:
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_TileMatch_1);
                break;
            case 3:
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_TileMatch_2);
                break;
            case 4:
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_TileMatch_3);
                break;
            case 5:
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_TileMatch_4);
                break;
            case 6:
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_TileMatch_5);
                break;
            case 7:
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_TileMatch_6);
                break;
            case 8:
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_TileMatch_7);
                break;
            default:
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_TileMatch_7);
                break;
        }
    }

    /// <summary>
    /// Turns the lerp on for _lerpDuration seconds, then turns it off and deactivates the object,
    /// which leaves the text ready for its next enable.
    /// </summary>
    private IEnumerator FloatUpAndDisappear()
    {
        _lerp = true;

        yield return new WaitForSeconds(_lerpDuration);

        _lerp = false;

        StopCoroutine(LoopCoroutine());

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Converts the world position to viewport coordinates (0 to 1) and maps them onto a canvas
    /// whose origin is at its center. Example: with a 1080 by 1920 canvas and viewport (0.5, 0.75),
    /// the anchor becomes (0, 480) and the lerp target becomes (0, 780).
    /// </summary>
    private void PositionToWorldPos()
    {
        //Get the position on the canvas
        var ViewportPosition = (Vector2)Camera.main.WorldToViewportPoint(this.transform.position);
        var WorldObject_ScreenPosition = new Vector2(
        ((ViewportPosition.x * _canvasRef.sizeDelta.x) - (_canvasRef.sizeDelta.x / 2)), ((ViewportPosition.y * _canvasRef.sizeDelta.y) - (_canvasRef.sizeDelta.y / 2)));

        _thisTrans.anchoredPosition = WorldObject_ScreenPosition;

        _lerpToTransformPos = _thisTrans.anchoredPosition + new Vector2(0, _lerpToYPos);
    }

    private IEnumerator LoopCoroutine()
    {
        StartCoroutine(FloatUpAndDisappear());

        while (true)
        {
            if (_lerp)
            {
                // The lerp factor is deltaTime * 0.5, so the text eases out and slows as it nears
                // the target. At 60 fps, about 63 percent of the 300-unit rise is covered in the 2
                // seconds before it hides.
                _thisTrans.anchoredPosition = Vector2.Lerp(_thisTrans.anchoredPosition, _lerpToTransformPos, Time.deltaTime * _lerpSpeed);
            }

            yield return null;
        }
    }
}
