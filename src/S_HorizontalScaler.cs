/*
 * Sets a RectTransform's width to a point between a minimum and a maximum, keeping the height
 * captured at Initialize; the P, L and O keys jump to quarter, half and three-quarter width.
 */
using UnityEngine;

public class S_HorizontalScaler : MonoBehaviour
{
	private float _minValue;
	private float _maxValue;

	private Vector2 _targetSize;
	private RectTransform _rect;
	
	void Start () {
		Initialize(0f, 855f);
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.P)) {
			SetValueTo(0.25f);
		} 
		else if(Input.GetKeyDown(KeyCode.L)) {
			SetValueTo(0.5f);
		}
		else if(Input.GetKeyDown(KeyCode.O)) {
			SetValueTo(0.75f);
		}
	}

	public void Initialize(float minValue, float maxValue) {
		_rect = GetComponent<RectTransform>();
		_targetSize = _rect.sizeDelta;
		_minValue = minValue;
		_maxValue = maxValue;
	}

	public void SetValueTo(float normalizedValue) {
		// With the Start range of 0 to 855, a value of 0.5 gives 855 × 0.5 + 0 = 427.5.
		_targetSize.x = (_maxValue - _minValue) * normalizedValue + _minValue;
		_rect.sizeDelta = _targetSize;
	}
}
