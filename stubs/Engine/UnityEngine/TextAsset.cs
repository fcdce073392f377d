// Stands in for Unity's TextAsset: the text of a .xml, .txt or .json file read by Resources or from an
// asset bundle.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string _text;

        internal TextAsset(string text)
        {
            _text = text;
        }

        public string text
        {
            get { return _text; }
        }
    }
}
