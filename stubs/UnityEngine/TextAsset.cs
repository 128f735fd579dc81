// Stand-in for the Unity engine: TextAsset (a text or binary file from Resources).
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Keeps raw bytes; text decodes them as UTF-8, dropping any leading byte-order mark.
    /// </summary>
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset()
            : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            _bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
        }

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public string text => new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF');

        public byte[] bytes => _bytes;

        public override string ToString()
        {
            return text;
        }
    }
}
