// Stand-in for UnityEngine.Video.VideoPlayer: keeps its state; the picture is its target RenderTexture.
using System;

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url;
        public RenderTexture targetTexture;
        [NonSerialized] bool playing;

        public Texture texture => targetTexture;
        public bool isPlaying => playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }
}
