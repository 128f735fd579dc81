using System;
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Components.ClientTasks
{
    /// <summary>
    /// Computes the hashes of the files found by the scan.
    /// </summary>
    public class GetHashComponent : MonoBehaviour
    {
        private const int ChunkSize = 64 * 1024;

        /// <summary>
        /// The file's hash: its size plus the 64-bit words of its first and last 64 KB, as 16 hex
        /// digits, so a big video is not read in full. Null when the file cannot be read.
        /// </summary>
        public string GetHash(string path)
        {
            try
            {
                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    ulong hash = (ulong)stream.Length;
                    hash = AddChunk(stream, 0, hash);
                    hash = AddChunk(stream, Math.Max(0, stream.Length - ChunkSize), hash);
                    return hash.ToString("x16");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Hash of " + path + " failed => " + e.Message);
                return null;
            }
        }

        private static ulong AddChunk(Stream stream, long offset, ulong hash)
        {
            var buffer = new byte[ChunkSize];
            stream.Position = offset;
            int read = 0, count;
            while (read < ChunkSize && (count = stream.Read(buffer, read, ChunkSize - read)) > 0) read += count;
            for (int i = 0; i + 8 <= read; i += 8)
            {
                hash = unchecked(hash + BitConverter.ToUInt64(buffer, i));
            }
            return hash;
        }
    }
}
