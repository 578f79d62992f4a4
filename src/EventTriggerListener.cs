using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hands the pointer events of a UI object on to delegates that take the object.
/// </summary>
public class EventTriggerListener : EventTrigger {

	public delegate void VoidDelegate (GameObject go);
	public VoidDelegate onClick;
	public VoidDelegate onDown;

	public static EventTriggerListener Get (GameObject go) {
		EventTriggerListener listener = go.GetComponent<EventTriggerListener> ();
		if (listener == null) {
			listener = go.AddComponent<EventTriggerListener> ();
		}
		return listener;
	}

	public override void OnPointerClick (PointerEventData eventData) {
		if (onClick != null) {
			onClick (gameObject);
		}
	}

	public override void OnPointerDown (PointerEventData eventData) {
		if (onDown != null) {
			onDown (gameObject);
		}
	}
}
