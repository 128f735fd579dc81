/*
 * Finds where a time on a Blu-ray disc falls. GetFileAndTimer reads every .mpls playlist with Read
 * and takes the longest as the main movie. It then walks that playlist's play items to find the
 * stream file holding the requested second and the offset inside it. ReadUInt16 and ReadUInt32
 * decode big-endian numbers from the raw playlist bytes. The movie duration is stored as a side
 * effect of each call that finds a playlist.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Assets.Scripts.Helpers.BlurayHelpers
{
    /// <summary>
    /// Reads the playlists of a Blu-ray structure.
    /// </summary>
    public class MplsHelper
    {
        /// <summary>
        /// Play item times in a playlist are counted at 45 kHz.
        /// </summary>
        private const double TicksPerSecond = 45000d;

        /// <summary>
        /// Zero until GetFileAndTimer finds a playlist. Example: 5432.1 s gives ceil(90.535) = 91
        /// minutes, stored as 5460.
        /// </summary>
        public int MovieDurationInSecondRoundedToUpperMinute { get; private set; }

        /// <summary>
        /// The stream file and the time inside it for a time over the whole disc. The disc's main
        /// movie is its longest playlist. Null when the folder holds no playlist.
        /// </summary>
        public MplsInformationFromGlobalTimer GetFileAndTimer(string discFolder, int globalSeconds)
        {
            // Accepts both the disc root and the BDMV folder itself.
            string bdmvFolder = Directory.Exists(Path.Combine(discFolder, "BDMV")) ? Path.Combine(discFolder, "BDMV") : discFolder;
            string playlistFolder = Path.Combine(bdmvFolder, "PLAYLIST");
            if (!Directory.Exists(playlistFolder))
            {
                return null;
            }

            // Files that are not playlists, or have no items, drop out. OrderByDescending is
            // stable, so among equal durations the first file listed wins.
            MplsInformation mainPlaylist = Directory.GetFiles(playlistFolder, "*.mpls")
                .Select(Read)
                .Where(k => k != null)
                .OrderByDescending(k => k.DurationInSeconds)
                .FirstOrDefault();
            if (mainPlaylist == null)
            {
                return null;
            }

            MovieDurationInSecondRoundedToUpperMinute = (int)Math.Ceiling(mainPlaylist.DurationInSeconds / 60d) * 60;

            double itemStart = 0;
            // Starts at the last item, so a time past the end stays on it.
            MplsPlayItem playItem = mainPlaylist.PlayItems.Last();
            foreach (MplsPlayItem item in mainPlaylist.PlayItems)
            {
                double itemDuration = item.OutTimeInSeconds - item.InTimeInSeconds;
                if (globalSeconds < itemStart + itemDuration)
                {
                    playItem = item;
                    break;
                }
                // itemStart never includes the last item. Example: with items of 100 s and 100 s,
                // 130 s gives the second clip at 30 s, and 250 s gives the second clip at 150 s.
                if (item != playItem)
                {
                    itemStart += itemDuration;
                }
            }

            // Math.Max keeps the offset non-negative, for example for a negative requested time.
            return new MplsInformationFromGlobalTimer
            {
                MplsInformation = mainPlaylist,
                M2tsFileName = Path.Combine(bdmvFolder, "STREAM", playItem.ClipName + ".m2ts"),
                RelativeTimerInSeconds = Math.Max(0, (long)(globalSeconds - itemStart))
            };
        }

        /// <summary>
        /// Reads the play items of one .mpls file; null when it is not a playlist.
        /// </summary>
        private static MplsInformation Read(string mplsFile)
        {
            byte[] data = File.ReadAllBytes(mplsFile);
            // Files under 20 bytes, or without the MPLS tag, are not playlists.
            if (data.Length < 20 || Encoding.ASCII.GetString(data, 0, 4) != "MPLS")
            {
                return null;
            }

            var information = new MplsInformation { FileName = mplsFile };
            // Byte 8 holds the offset of the playlist block; its item count is at +6 and the first
            // item at +10.
            int playListStart = (int)ReadUInt32(data, 8);
            int itemCount = ReadUInt16(data, playListStart + 6);
            int position = playListStart + 10;
            for (int i = 0; i < itemCount; i++)
            {
                // Each item begins with its length, which leaves out the two length bytes
                // themselves; hence the step of 2 + length.
                int length = ReadUInt16(data, position);
                // Within an item, the 5-character clip name is at +2, the in-time at +14 and the
                // out-time at +18. For example, an in-time of 4,500,000 ticks is 100 s.
                var item = new MplsPlayItem
                {
                    ClipName = Encoding.ASCII.GetString(data, position + 2, 5),
                    InTimeInSeconds = ReadUInt32(data, position + 14) / TicksPerSecond,
                    OutTimeInSeconds = ReadUInt32(data, position + 18) / TicksPerSecond
                };
                information.PlayItems.Add(item);
                information.DurationInSeconds += item.OutTimeInSeconds - item.InTimeInSeconds;
                position += 2 + length;
            }

            // A playlist with no items counts as no playlist.
            return information.PlayItems.Any() ? information : null;
        }

        private static int ReadUInt16(byte[] data, int offset)
        {
            // Big-endian: bytes 0x01 0x2C read as 300.
            return (data[offset] << 8) | data[offset + 1];
        }

        private static uint ReadUInt32(byte[] data, int offset)
        {
            return ((uint)data[offset] << 24) | ((uint)data[offset + 1] << 16) | ((uint)data[offset + 2] << 8) | data[offset + 3];
        }
    }
}
