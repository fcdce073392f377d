using UnityEngine;

#region ENUM
/// <summary>
/// Values are explicit and skip ranges (7 to 14, 15 to 2000). Casting any other integer gives an
/// unnamed value, not an error.
/// </summary>
public enum GP_AppStateStatusCodes
{
	/// <summary>
	/// The call was successful.
	/// </summary>
	STATUS_OK = 0,
	
	
	/// <summary>
	/// An error internal to the GooglePlayServices service occurred.
	/// The client can, however, reconnect to try again.
	/// </summary>
	STATUS_INTERNAL_ERROR = 1,
	
	/// <summary>
	/// An error internal to the GooglePlayServices service occurred.
	/// <p>
	/// In response to this status, a client must reconnect to get back
	/// in sync.
	/// <p>
	/// This occurs if the client loses and regains connection.
	/// The service should be able to resolve and handle this error.
	/// If the client attempts a write or read operation directly after
	/// reconnecting and receives this error, the service could not
	/// resolve the error. Instead, the client must reconnect before
	/// performing the state operation.
	/// A sample scenario causing this error is:
	/// <ol>
	/// <li> the client connects to the service.
	/// <li> the client loses network connection.
	/// <li> the client updates a state.
	/// <li> the client reconnects to the service.
	/// <li> the client deletes the state.
	/// </ol>
	/// </p>
	/// The service in the example above cannot resolve the fact that
	/// the client deleted a state that it was unaware of updating, so
	/// it returns this error.
	/// The client must reconnect before repeating its request.
	/// In the above example, this means the client must reconnect
	/// before deleting the state again.
	/// </p>
	/// </summary>
	STATUS_CLIENT_RECONNECT_REQUIRED = 2,

	/// <summary>
	/// The data being returned are stale.
	/// </summary>
	STATUS_NETWORK_ERROR_STALE_DATA = 3,
	
	/// <summary>
	/// The data being returned are empty.
	/// </summary>
	STATUS_NETWORK_ERROR_NO_DATA = 4,
	
	/// <summary>
	/// A network error occurred. In the case of a read operation, the
	/// service returns the cached data instead of calling the callback
	/// with this status code.
	/// </summary>
	STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5,

	/// <summary>
	/// A network error occurred and the operation could not be retried
	/// because the previous attempt may have timed out or have been
	/// unable to send. A read operation could return cached data upon
	/// receiving this error code.
	/// </summary>
	STATUS_NETWORK_ERROR_OPERATION_FAILED = 6,

	/// <summary>
	/// An error indicating that the application is misconfigured or
	/// used incorrectly. For example, trying to use an unconfigured
	/// state index in an HTTP request.
	/// <p>
	/// Read the error message and check your application configuration.
	/// </p>
	/// </summary>
	STATUS_DEVELOPER_ERROR = 7,

	
	/// <summary>
	/// The service will never return this error to an application.
	/// </summary>
	STATUS_INTERRUPTED = 14,

	/// <summary>
	/// The service will never return this error to an application.
	/// </summary>
	STATUS_TIMEOUT = 15,

	/// <summary>
	/// The service is unable to save the new state because the
	/// version of published state being written to is older than the
	/// current version in the cloud. The app should fetch so it has
	/// the latest data and retry the update.
	/// <p>
	/// This error only applies to write APIs.
	/// </p>
	/// </summary>
	STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,

	/// <summary>
	/// The service is unable to save the new state because the
	/// total size of the state is larger than the allocated amount
	/// for this state key.
	/// <p>
	/// This error only applies to write APIs.
	/// </p>
	/// </summary>
	STATUS_WRITE_SIZE_EXCEEDED = 2001,


	/// <summary>
	/// The service is unable to process the request because the key
	/// provided is not allocated by this application.
	/// </summary>
	STATUS_STATE_KEY_NOT_FOUND = 2002,

	/// <summary>
	/// The service is unable to process the request because the key
	/// provided is outside the valid range given to this application.
	/// </summary>
	STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003
}

/// <summary>
/// A higher value means a more severe level.
/// </summary>
public enum GPLogLevel
{
	
	VERBOSE = 0,
	INFO	= 1,
	WARNING = 2,
	ERROR 	= 3
}


public enum GP_RTM_RoomStatus
{
	/// <summary>
	/// -1 is the only negative member and sits below every real room status.
	/// </summary>
	ROOM_VARIANT_DEFAULT = -1,
	ROOM_STATUS_INVITING = 0,
	ROOM_STATUS_AUTO_MATCHING = 1,
	ROOM_STATUS_CONNECTING = 2,
	ROOM_STATUS_ACTIVE = 3
	
}

public enum GP_RTM_ParticipantStatus
{
	/**
	 * The given participant has not yet been invited to the room.
	 */
	STATUS_NOT_INVITED_YET = 0,

	/**
	 * This participant has been invited, but has not yet responded.
	 */
	STATUS_INVITED = 1,
	
	/**
	 * This participant has joined the room and has a valid participant ID.
	 */
	STATUS_JOINED = 2,
	
	/**
	 * This participant declined an invitation to join the room.
	 */
	STATUS_DECLINED = 3,

	/**
	 * This participant has left the match.
	 */
	STATUS_LEFT = 4,

	/**
	 * This participant has finished playing, and is no longer part of the 
	 * match.
	 */
	STATUS_FINISHED = 5,

	/**
	 * The participant has not left the room, but is otherwise not responding
	 * in a timely manner.
	 */
	STATUS_UNRESPONSIVE = 6,
}

/// <summary>
/// The first three values are the Android Activity result codes, as in AdroidActivityResultCodes.
/// Game-service failures start at 10001.
/// </summary>
public enum GP_GamesActivityResultCodes
{
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,

	RESULT_RECONNECT_REQUIRED = 10001,
	RESULT_SIGN_IN_FAILED = 10002,
	RESULT_LICENSE_FAILED = 10003,
	RESULT_APP_MISCONFIGURED = 10004,
	RESULT_LEFT_ROOM = 10005,
	RESULT_NETWORK_FAILURE = 10006,
	RESULT_SEND_REQUEST_FAILED = 10007,
	RESULT_INVALID_ROOM = 10008,
}

/// <summary>
/// This has the same values as GP_RTM_PackageType, so a cast between the two keeps Reliable and
/// Unreliable.
/// </summary>
public enum GP_RTM_MessageType {
	Reliable = 0,
	Unreliable = 1
}
public enum GP_QuestState
{
	/// <summary>
	/// Zero is not a state, so default(GP_QuestState) matches no member.
	/// </summary>
	STATE_UPCOMING = 1,
	STATE_OPEN = 2,
	STATE_ACCEPTED = 3,
	STATE_COMPLETED = 4,
	STATE_EXPIRED = 5,
	STATE_FAILED = 6
}

public enum GP_RTM_PackageType
{
	RELIABLE   = 0,
	UNRELIABLE = 1
}

public enum GP_QuestSortOrder
{
	SORT_ORDER_RECENTLY_UPDATED_FIRST = 0,
	SORT_ORDER_ENDING_SOON_FIRST = 1

}

/// <summary>
/// The values rise as the connection progresses, ending with STATE_CONNECTED at 3.
/// </summary>
public enum GPConnectionState {
	STATE_UNCONFIGURED = 0,
	STATE_DISCONNECTED = 1,
	STATE_CONNECTING = 2,
	STATE_CONNECTED = 3
}

public enum GPGameRequestType {
	/// <summary>
	/// No member is 0, so an unset request type matches neither.
	/// </summary>
	TYPE_GIFT = 1,
	TYPE_WISH = 2
}


public enum GPBoardTimeSpan {
	/// <summary>
	/// These are declared out of order. TODAY is 0, so an unset time span is TODAY, not ALL_TIME.
	/// </summary>
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0
}

public enum GPCollectionType {
	GLOBAL = 0,
	FRIENDS = 1
}

public enum GPAchievementType {
	TYPE_STANDARD = 0,
   	TYPE_INCREMENTAL = 1
}

public enum GPAchievementState {
	/// <summary>
	/// STATE_UNLOCKED is 0, so an unset GPAchievementState reads as unlocked.
	/// </summary>
	STATE_UNLOCKED = 0,
	STATE_REVEALED = 1,
	STATE_HIDDEN = 2
}

#endregion
