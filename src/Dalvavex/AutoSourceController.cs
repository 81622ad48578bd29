/*
 * Plays clips on an assigned AudioSource at the effect volume held by AudioController. It can play
 * once on Awake, on request, or every playRandomEverySeconds seconds with a random clip from a
 * SoundTrack. The volume is copied again before each play, so later changes take effect from the
 * next play.
 */
using UnityEngine;

namespace Dalvavex
{
    public class AutoSourceController : MonoBehaviour
    {
        public AudioSource audioSource;
        public bool playOnAwakeVolumeOK;
        public SoundTrack toRandomPlay;
        public float playRandomEverySeconds;
        float counter;
        void Awake()
        {
            audioSource.volume = AudioController.FXVolume;
            if (playOnAwakeVolumeOK)
            {
                PlayFromSource();
            }
            if (playRandomEverySeconds > 0)
            {
                PlayFromSourceRandom();
            }
        }
        void Update()
        {
            if(playRandomEverySeconds > 0)
            {
                
                // With an interval of 5, Awake plays the first random clip. The next plays once
                // the deltaTime added up here reaches 5, and the counter then restarts from 0.
                if(counter >= playRandomEverySeconds)
                {
                    PlayFromSourceRandom();
                    counter = 0;
                }

                counter += Time.deltaTime;
            }
        }

        public void PlayFromSource()
        {
            audioSource.volume = AudioController.FXVolume;
            audioSource.Play();
        }
        /// <summary>
        /// Length of the clip currently on the source, which may be the last random pick.
        /// </summary>
        public float GiveClipLength()
        {
            return audioSource.clip.length;
        }

        public void PlayFromSourceRandom()
        {
            audioSource.volume = AudioController.FXVolume;
            // Does nothing when no SoundTrack is set or it holds no clips.
            if (toRandomPlay != null)
            {
               if(toRandomPlay.clips.Length > 0)
                {
                    audioSource.clip = toRandomPlay.clips[UnityEngine.Random.Range(0, toRandomPlay.clips.Length)];
                    audioSource.Play();
                }
            }
        }
        public void SetToRandomPlay(SoundTrack givenToRandomPlay)
        {
            this.toRandomPlay = givenToRandomPlay;
        }
    }
}
