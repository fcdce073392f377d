/*
 * Lists banner placements; TOP is zero and therefore the default.
 */
using UnityEngine;


public enum iAdGravity {
	TOP,
	BOTTOM
}
