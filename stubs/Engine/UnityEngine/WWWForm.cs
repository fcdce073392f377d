// Stands in for Unity's WWWForm: the fields of a POST, sent url-encoded, or as multipart form data once it
// holds binary data.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
        private readonly List<Tuple<string, byte[], string>> _files = new List<Tuple<string, byte[], string>>();

        public void AddField(string fieldName, string value)
        {
            _fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        /// <summary>
        /// Unlike Unity's, this takes no mime type, so the file part carries no content type.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            _files.Add(Tuple.Create(fieldName, contents, fileName));
        }

        internal HttpContent ToContent()
        {
            if (_files.Count == 0)
            {
                return new FormUrlEncodedContent(_fields);
            }
            MultipartFormDataContent content = new MultipartFormDataContent();
            foreach (KeyValuePair<string, string> field in _fields)
            {
                content.Add(new StringContent(field.Value), field.Key);
            }
            foreach (Tuple<string, byte[], string> file in _files)
            {
                content.Add(new ByteArrayContent(file.Item2), file.Item1, file.Item3);
            }
            return content;
        }
    }
}
