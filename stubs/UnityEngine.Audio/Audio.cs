// Stand-in for Unity audio: clips, sources that print what they play, and mixer snapshots that print each transition.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        [SerializeField]
        private bool m_bMute;
        private bool m_bPlaying;

        /// <summary>
        /// Stays true after Play until Stop is called, where Unity turns it false once a
        /// non-looping clip ends.
        /// </summary>
        public bool isPlaying
        {
            get { return m_bPlaying; }
        }

        public bool mute
        {
            get { return m_bMute; }
            set
            {
                if (m_bMute != value)
                {
                    Log(value ? "mute" : "unmute", clip);
                }
                m_bMute = value;
            }
        }

        public void Play()
        {
            m_bPlaying = true;
            Log("play", clip);
        }

        public void Stop()
        {
            m_bPlaying = false;
            Log("stop", clip);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Log("play", oneShot);
        }

        private static void Log(string strWhat, AudioClip audioClip)
        {
            Debug.Log("[audio] " + strWhat + " " + (audioClip != null ? audioClip.name : "none"));
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float fTimeToReach)
        {
            Debug.Log("[audio] snapshot " + name);
        }
    }
}
