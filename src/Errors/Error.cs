using UnityEngine;
using App.Server;
using App.View.Messages;

namespace App.Errors
{
    /// <summary>
    /// Shows the client's errors. A connection error opens the error message, which the player
    /// cannot close (its button reloads the game), so from then on the error is fatal and the
    /// request queue stops sending. Each one is also reported to the server.
    /// </summary>
    public static class Error
    {
        static bool _isFatal = false;

        public static void Init()
        {
            _isFatal = false;
        }

        public static void ConnectionError(string message, int code)
        {
            Debug.Log("Error " + code + ": " + message);
            _isFatal = true;
            ShowMessage.ShowError(message + " (" + code + ")");
            ErrorServerRequest.Send(code, message);
        }

        /// <summary>
        /// Asks the player to log in; not fatal.
        /// </summary>
        public static void LogginWarning(string message)
        {
            Debug.LogWarning(message);
            ShowMessage.Text(message);
        }

        public static bool IsFatal()
        {
            return _isFatal;
        }
    }
}
