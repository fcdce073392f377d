/*
 * Declares purchase states from zero and gender codes; an unset GoogleGenger equals Female, not
 * Unknown.
 */
using UnityEngine;

public enum GooglePurchaseState {
	PURCHASED = 0,
	CANCELED = 1,
	REFUNDED = 2
}

public enum GoogleGenger {
	Unknown = 2,
	Male = 1,
	Female = 0
}
