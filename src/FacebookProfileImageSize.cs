/*
 * Member names are lowercase, so ToString gives large, normal, small or square.
 */
using UnityEngine;

public enum FacebookProfileImageSize {

	large,
	normal,
	small,
	square
}
