using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Assets.Scripts.Helpers
{
    /// <summary>
    /// Checks and patches the FourCC code of a video file: an AVI whose MPEG-4 video carries a
    /// DivX code is re-tagged XVID, which the system's players decode.
    /// </summary>
    public static class FourCC
    {
        private const string Replacement = "XVID";
        private const int HeaderSize = 64 * 1024;
        private static readonly string[] PatchableCodes = { "DIVX", "DX50", "DIV3", "DIV4", "DIV5", "DIV6", "MP43", "MP4S", "M4S2", "3IVX" };

        /// <summary>
        /// True when the file is an AVI whose video code can be patched.
        /// </summary>
        public static bool IsSupported(string path)
        {
            try
            {
                var header = ReadHeader(path);
                int handler, compression;
                return FindVideoCodes(header, out handler, out compression) &&
                       (IsPatchable(header, handler) || IsPatchable(header, compression));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the replacement code in the stream header and the stream format; false when the
        /// file is not patchable or cannot be written.
        /// </summary>
        public static bool Update(string path)
        {
            try
            {
                var header = ReadHeader(path);
                int handler, compression;
                if (!FindVideoCodes(header, out handler, out compression)) return false;
                if (!IsPatchable(header, handler) && !IsPatchable(header, compression)) return false;

                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.Read))
                {
                    var code = Encoding.ASCII.GetBytes(Replacement);
                    stream.Position = handler;
                    stream.Write(code, 0, 4);
                    stream.Position = compression;
                    stream.Write(code, 0, 4);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static byte[] ReadHeader(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                var buffer = new byte[Math.Min(HeaderSize, stream.Length)];
                int read = 0, count;
                while (read < buffer.Length && (count = stream.Read(buffer, read, buffer.Length - read)) > 0) read += count;
                return buffer;
            }
        }

        /// <summary>
        /// Offsets of the video stream's handler code (strh) and compression code (strf) in a RIFF
        /// AVI header.
        /// </summary>
        private static bool FindVideoCodes(byte[] header, out int handler, out int compression)
        {
            handler = compression = -1;
            if (header.Length < 12 || Code(header, 0) != "RIFF" || Code(header, 8) != "AVI ") return false;

            for (int i = 12; i + 8 <= header.Length; i++)
            {
                if (Code(header, i) != "strh" || i + 16 > header.Length || Code(header, i + 8) != "vids") continue;
                handler = i + 12;
                int strf = i + 8 + BitConverter.ToInt32(header, i + 4);
                strf += strf % 2;
                // strf: id, size, then a BITMAPINFOHEADER whose compression code is at 16.
                if (strf + 24 > header.Length || Code(header, strf) != "strf") return false;
                compression = strf + 8 + 16;
                return true;
            }
            return false;
        }

        private static bool IsPatchable(byte[] header, int offset)
        {
            return PatchableCodes.Contains(Code(header, offset).ToUpperInvariant());
        }

        private static string Code(byte[] data, int offset)
        {
            return Encoding.ASCII.GetString(data, offset, 4);
        }
    }
}
