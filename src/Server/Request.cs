using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.Server
{
    /// <summary>
    /// One player action for the game server. The form carries "method" (the destination) and
    /// "qid", then every data entry as a field of its own; a nested dictionary becomes fields
    /// named key[subkey], e.g. current_character_array[0]=12.
    /// </summary>
    public class Request
    {
        public string Destination;

        public Dictionary<string, object> Data = new Dictionary<string, object>();

        public int Qid;

        public string Uid;

        /// <summary>
        /// The reply text, set by the queue before Invoke.
        /// </summary>
        public string Result;

        Action<object> _callback;

        public Request(string destination, Action<object> callback)
        {
            Destination = destination;
            _callback = callback;
        }

        public void AddData(string key, object value)
        {
            Data[key] = value;
        }

        public WWWForm GetDataForm()
        {
            WWWForm form = new WWWForm();
            form.AddField("method", Destination);
            form.AddField("qid", Qid.ToString());
            foreach (KeyValuePair<string, object> pair in Data)
            {
                AddField(form, pair.Key, pair.Value);
            }
            return form;
        }

        static void AddField(WWWForm form, string name, object value)
        {
            IDictionary dict = value as IDictionary;
            if (dict == null)
            {
                form.AddField(name, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                return;
            }
            foreach (DictionaryEntry entry in dict)
            {
                AddField(form, name + "[" + entry.Key + "]", entry.Value);
            }
        }

        /// <summary>
        /// Hands the request itself, with its Result, to the callback.
        /// </summary>
        public void Invoke()
        {
            if (_callback != null)
            {
                _callback(this);
            }
        }
    }
}
