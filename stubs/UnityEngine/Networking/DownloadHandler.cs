// Stand-in for the Unity engine: download handlers (memory buffer, file).
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : IDisposable
    {
        private volatile bool _isDone;

        public bool isDone => _isDone;

        public virtual byte[] data => null;

        public virtual string text
        {
            get
            {
                byte[] bytes = data;
                return bytes == null ? null : new UTF8Encoding(false).GetString(bytes);
            }
        }

        internal void Receive(byte[] bytes)
        {
            ReceiveData(bytes);
            _isDone = true;
        }

        internal abstract void ReceiveData(byte[] bytes);

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Dispose releases the resources the
        /// handler holds.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        private byte[] _data;

        public override byte[] data => _data;

        internal override void ReceiveData(byte[] bytes)
        {
            _data = bytes;
        }
    }

    /// <summary>Writes the body to a file; data and text are not available, as with the engine's.</summary>
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        private readonly string _path;

        public DownloadHandlerFile(string path)
        {
            _path = path;
        }


        internal override void ReceiveData(byte[] bytes)
        {
            string folder = Path.GetDirectoryName(_path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllBytes(_path, bytes);
        }
    }
}
