using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace App.Server
{
    /// <summary>
    /// Unpacks a reply that the server sent as base64 text of gzip-compressed UTF-8.
    /// </summary>
    public static class GZip
    {
        public static string UnGZip(string content)
        {
            using (GZipStream stream = new GZipStream(new MemoryStream(Convert.FromBase64String(content)), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
