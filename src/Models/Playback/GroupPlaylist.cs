using System;
using System.Collections.Generic;
using System.Linq;
using Valvatro.Api.Common;

namespace Assets.Scripts.Models.Playback
{
    /// <summary>
    /// The media of a group, played one after the other.
    /// </summary>
    public class GroupPlaylist
    {
        public GroupPlaylist(IEnumerable<Button> mediasToPlay, bool isLooping, bool isRandom)
        {
            var random = new Random();
            MediasToPlay = isRandom ? mediasToPlay.OrderBy(k => random.Next()).ToList() : mediasToPlay.ToList();
            IsLooping = isLooping;
        }

        /// <summary>
        /// The buttons of the media, in playing order.
        /// </summary>
        public List<Button> MediasToPlay { get; private set; }

        /// <summary>
        /// The list starts again after its last media.
        /// </summary>
        public bool IsLooping { get; private set; }
    }
}
