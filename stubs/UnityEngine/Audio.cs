// Stand-in for the Unity engine: audio clips loaded by a web request and the audio source (no sound is played; the source keeps its clip, volume and state).
using System;
using System.IO;
using UnityEngine.Networking;

namespace UnityEngine
{
    public enum AudioType
    {
        UNKNOWN,
        MPEG,
        OGGVORBIS,
        WAV
    }

    /// <summary>A decoded sound; here only its name (the file's name) and its size in bytes.</summary>
    public class AudioClip : Object
    {
        internal long _length;

        public int samples => (int)_length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}

namespace UnityEngine.Networking
{
    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAudioClip(uri, audioType), null);
        }
    }

    /// <summary>Makes the clip from the body it receives.</summary>
    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        private readonly string _uri;
        private AudioClip _clip;

        public DownloadHandlerAudioClip(string uri, AudioType audioType)
        {
            _uri = uri;
        }

        public AudioClip audioClip => _clip;

        public static AudioClip GetContent(UnityWebRequest www)
        {
            return (www.downloadHandler as DownloadHandlerAudioClip)?.audioClip;
        }

        internal override void ReceiveData(byte[] bytes)
        {
            if (bytes == null)
            {
                return;
            }

            _clip = new AudioClip { name = Path.GetFileName(new Uri(_uri).LocalPath), _length = bytes.Length };
        }
    }
}
