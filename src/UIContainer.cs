/*
 * One static stack is shared by all containers, and its top is the focused one. FocusOnThis
 * pushes, then tells the old top it lost focus before telling itself it gained focus. ForceGoBack
 * pops and notifies in the reverse direction.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIContainer : MonoBehaviour {

	static List<UIContainer> stack = new List<UIContainer>();

	public static UIContainer focused {
		get { return stack.Count > 0 ? stack[stack.Count - 1] : null; }
	}

	public bool selected {
		get { return focused == this; }
	}

	public void FocusOnThis() {
		// A container that is already lower in the stack is pushed again, so it can appear twice
		// and going back returns to it twice.
		UIContainer below = focused;
		if(below == this) {
			return;
		}
		stack.Add(this);
		if(below != null) {
			below.OnLostFocus(ContainerFocusReason.FocusMovedUpStack);
		}
		OnGainedFocus(ContainerFocusReason.FocusMovedUpStack);
	}

	public static void ForceGoBack() {
		UIContainer top = focused;
		if(top == null) {
			return;
		}
		// Popping before the callback means that focused already names the container below while
		// OnLostFocus runs.
		stack.RemoveAt(stack.Count - 1);
		top.OnLostFocus(ContainerFocusReason.FocusMovedDownStack);
		if(focused != null) {
			focused.OnGainedFocus(ContainerFocusReason.FocusMovedDownStack);
		}
	}

	public static void ClearContainerStack() {
		// No OnLostFocus or OnGainedFocus calls are made.
		stack.Clear();
	}

	protected virtual void OnGainedFocus(ContainerFocusReason reason) {
	}

	protected virtual void OnLostFocus(ContainerFocusReason reason) {
	}

	public virtual void CancelInput() {
		OnCancel();
	}

	protected virtual void OnCancel() {
	}
}
