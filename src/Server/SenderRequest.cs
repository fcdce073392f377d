using System;
using System.Collections;
using UnityEngine;

namespace App.Server
{
    /// <summary>
    /// Waits for a started WWW on its own game object and then hands it back. Retries are the
    /// caller's business (TurnRequest counts failures itself), unlike HttpSender, which resends.
    /// </summary>
    public class SenderRequest : MonoBehaviour
    {
        public void Send(WWW www, Action<WWW> onComplete)
        {
            StartCoroutine(Wait(www, onComplete));
        }

        IEnumerator Wait(WWW www, Action<WWW> onComplete)
        {
            yield return www;
            if (onComplete != null)
            {
                onComplete(www);
            }
        }
    }
}
