using System.Collections.Generic;

namespace Assets.Scripts.Helpers.BlurayHelpers
{
    /// <summary>
    /// A Blu-ray playlist: its file and its play items in order.
    /// </summary>
    public class MplsInformation
    {
        public string FileName { get; set; }

        public List<MplsPlayItem> PlayItems { get; set; } = new List<MplsPlayItem>();

        public double DurationInSeconds { get; set; }
    }

    /// <summary>
    /// One play item: a stream clip (BDMV/STREAM/&lt;ClipName&gt;.m2ts) between two times.
    /// </summary>
    public class MplsPlayItem
    {
        public string ClipName { get; set; }

        public double InTimeInSeconds { get; set; }

        public double OutTimeInSeconds { get; set; }
    }
}
