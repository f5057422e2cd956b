using UnityEngine;

namespace ZALVALIX
{
    public enum AudioList
    {
        True,
        False,
        Timer,
    }

    /// <summary>
    /// Plays the clip at each AudioList index through this object's AudioSource.
    /// </summary>
    public class Audio : Singleton<Audio>
    {
        public AudioClip[] clips;

        public static void Play(AudioList clip, float volume) => instance.GetComponent<AudioSource>().PlayOneShot(instance.clips[(int)clip], volume);
    }
}
