/*
 * Declares sort modes numbered zero to two and dialog outcomes starting from YES.
 */
using UnityEngine;

public enum SortMode
{
	ByGameObject    =  0,
		ById        =  1,
		ByCreationTime = 2
}

public enum IOSDialogResult {
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED
}
