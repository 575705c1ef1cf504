/*
 * A Toggle that invokes its own onClick after the base handling of every pointer click.
 */
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class CustomToggle : Toggle {

	public UnityEvent onClick = new UnityEvent();

	public override void OnPointerClick(PointerEventData eventData) {
		base.OnPointerClick(eventData);
		onClick.Invoke();
	}

}
