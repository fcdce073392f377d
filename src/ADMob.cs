/*
 * Declares a callback delegate taking a CEvent and two int-backed enums: banner sizes numbered
 * from one and in-app resolution results numbered from zero.
 */
using UnityEngine;


public delegate void DataEventHandlerFunction(CEvent e);

public enum GADBannerSize : int {
    BANNER = 1,
    SMART_BANNER = 2,
    FULL_BANNER = 3,
    LEADERBOARD = 4,
    MEDIUM_RECTANGLE = 5
}

public enum GADInAppResolution : int {
    RESOLUTION_SUCCESS = 0,
    RESOLUTION_FAILURE = 1,
    RESOLUTION_INVALID_PRODUCT = 2,
    RESOLUTION_CANCELLED = 3
}
