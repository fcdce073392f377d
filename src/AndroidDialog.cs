/*
 * Declares dialog outcomes, numbered implicitly from YES as zero, and a parameterless callback
 * delegate.
 */
using UnityEngine;

public enum AndroidDialogResult {
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}

public delegate void EventHandlerFunction();
