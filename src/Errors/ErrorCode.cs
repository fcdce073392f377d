/*
 * Defines integer error codes numbered consecutively from 100 to 110, covering missing bundles,
 * null requests and server response problems; constants are inlined into callers, so changing a
 * value needs dependents rebuilt.
 */
namespace App.Errors
{
    public static class ErrorCode
    {
        public const int NO_BUNDL = 100;
        public const int REQUEST_IS_NULL = 101;
        public const int SERVER_DATA_IS_EMPTY = 102;
        public const int SERVER_DATA_NOT_DESERIALIZE = 103;
        public const int SERVER_DATA_NOT_RESPONSE = 104;
        public const int SERVER_DATA_INCORRECT_SIGNATURE = 105;
        public const int SERVER_DATA_IS_NULL = 106;
        public const int INTERNAL_SERVER_ERROR = 107;
        public const int BAD_REQUEST = 108;
        public const int KONG_CONNECTION = 109;
        public const int KONG_CONNECTION_2 = 110;
    }
}
