/*
 * Reads media metadata through the MediaInfo C library. Read creates a handle, switches it to
 * UTF-8 and opens the file. It then lets the caller query values through a getter, and closes and
 * deletes the handle whatever happens. Stream kinds are given to the getter as the public
 * constants below.
 */
using System;
using System.Runtime.InteropServices;

namespace Assets.Scripts.Helpers.AnalyseHelpers.MediaInfoHelpers
{
    /// <summary>
    /// The MediaInfo library (libmediainfo.so.0, Debian's libmediainfo0v5) through its C
    /// interface, with UTF-8 strings.
    /// </summary>
    internal static class MediaInfoLibrary
    {
        private const string Library = "libmediainfo.so.0";

        /// <summary>
        /// Stream kinds the caller passes as the getter's int argument.
        /// </summary>
        public const int StreamGeneral = 0;
        public const int StreamVideo = 1;
        public const int StreamAudio = 2;
        /// <summary>
        /// InfoText asks for the value as text; InfoName makes the parameter be looked up by its
        /// name.
        /// </summary>
        private const int InfoText = 1;
        private const int InfoName = 0;

        [DllImport(Library)]
        private static extern IntPtr MediaInfoA_New();

        [DllImport(Library)]
        private static extern void MediaInfoA_Delete(IntPtr handle);

        [DllImport(Library)]
        private static extern IntPtr MediaInfoA_Open(IntPtr handle, [MarshalAs(UnmanagedType.LPUTF8Str)] string fileName);

        [DllImport(Library)]
        private static extern void MediaInfoA_Close(IntPtr handle);

        [DllImport(Library)]
        private static extern IntPtr MediaInfoA_Get(IntPtr handle, IntPtr streamKind, IntPtr streamNumber,
                                                    [MarshalAs(UnmanagedType.LPUTF8Str)] string parameter, IntPtr infoKind, IntPtr searchKind);

        [DllImport(Library)]
        private static extern IntPtr MediaInfoA_Option(IntPtr handle, [MarshalAs(UnmanagedType.LPUTF8Str)] string option,
                                                       [MarshalAs(UnmanagedType.LPUTF8Str)] string value);

        /// <summary>
        /// Opens the file and hands each of its values to read (stream kind, parameter); false when
        /// the library cannot read the file.
        /// </summary>
        public static bool Read(string path, Action<Func<int, string, string>> read)
        {
            IntPtr handle = MediaInfoA_New();
            if (handle == IntPtr.Zero) return false;
            try
            {
                // Set before Open so every string exchanged afterwards is UTF-8, matching the
                // LPUTF8Str marshalling.
                MediaInfoA_Option(handle, "CharSet", "UTF-8");
                if (MediaInfoA_Open(handle, path) == IntPtr.Zero) return false;
                try
                {
                    // The getter always asks for stream number zero, the first stream of each
                    // kind. It works only while read runs, because the handle is closed and
                    // deleted right after.
                    read((streamKind, parameter) => Marshal.PtrToStringUTF8(
                        MediaInfoA_Get(handle, (IntPtr)streamKind, IntPtr.Zero, parameter, (IntPtr)InfoText, (IntPtr)InfoName)));
                }
                finally
                {
                    // Close runs even if read throws. The outer finally then deletes the handle,
                    // also when Open failed.
                    MediaInfoA_Close(handle);
                }
                return true;
            }
            finally
            {
                MediaInfoA_Delete(handle);
            }
        }
    }
}
