/*
 * When the object is enabled, starts music through the static AudioController, either at once or
 * after delay seconds. The music is a given clip, a soundtrack index, or a clip sent to
 * PlayOnSecond. The PlayOnSecond case is paired with BackTo1st when the object is disabled.
 */
using System.Collections;
using UnityEngine;

namespace Dalvavex
{
    public class PlayMusicController : MonoBehaviour
    {
        public enum PlayMusicGivenType
        {
            Clip = 0,
            SoundtrackIndex = 1
        }

        public PlayMusicGivenType playMusicGivenType;
        public AudioClip musicClip;
        public int musicClipIndex;
        public bool playOnSecond = false;
        public float delay;

        #region monobehaviour
        private void OnEnable()
        {
            // A delay of zero or less plays in the same frame as enabling.
            if (delay > 0)
            {
                StartCoroutine(Delay());
            }
            else
            {
                Play();
            }
        }

        IEnumerator Delay()
        {
            yield return new WaitForSeconds(delay);
            Play();
        }

        private void Play()
        {
            // playOnSecond overrides playMusicGivenType; with no clip assigned it plays nothing.
            if (playOnSecond)
            {
                if (musicClip != null) AudioController.PlayOnSecond(musicClip);
            }
            else
            {
                // A Clip type with a null clip matches neither branch, so nothing plays.
                if (playMusicGivenType == PlayMusicGivenType.Clip && musicClip != null)
                {
                    AudioController.PlaySpecyficMusic(musicClip);
                }
                else if (playMusicGivenType == PlayMusicGivenType.SoundtrackIndex)
                {
                    AudioController.PlaySpecyficMusic(musicClipIndex);
                }
            }
        }

        private void OnDisable()
        {
            // Only the playOnSecond mode is reverted here; the other modes call nothing on
            // disable.
            if (playOnSecond)
            {
                AudioController.BackTo1st();
            }
        }
        #endregion
    }
}
