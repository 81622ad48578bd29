/*
 * Loops ambient audio on this object's AudioSource. It plays a random clip from the first group,
 * then one from the second group if that group has clips, then waits delayBetween seconds, and
 * repeats. Each wait lasts the clip's length, so each clip finishes before the next one starts.
 */
using UnityEngine;
using System.Collections;

namespace Dalvavex
{
    public class BackgroundSoundController : MonoBehaviour
    {
        AudioSource audioSource;
        public AudioClip[] backGroundClipGroup1;
        public AudioClip[] backGroundClipGroup2;
        AudioClip currentAudioClip;
        AudioClip currentAudioClip2;
        public float delayBetween;
        public bool startBackground = true;
        void Awake()
        {
            audioSource = GetComponent<AudioSource>();
        }
        void Start()
        {
            if (startBackground)
            {
                StartCoroutine(StartBackground());
            }
        }
        IEnumerator StartBackground()
        {
            // First choice
            currentAudioClip = backGroundClipGroup1[UnityEngine.Random.Range(0, backGroundClipGroup1.Length)];
            // The second group is optional. When it is empty, only first-group clips play.
            if (backGroundClipGroup2.Length > 0)
            {
                currentAudioClip2 = backGroundClipGroup2[UnityEngine.Random.Range(0, backGroundClipGroup2.Length)];
            }
            while (true)
            {
                // Prevent the same piece from being played twice in a row
                var tempAudioClip = currentAudioClip;
                // With one clip in the group this is skipped and the clip repeats. With more,
                // draws continue until one differs from the clip just played.
                while (backGroundClipGroup1.Length > 1 && currentAudioClip == tempAudioClip)
                {
                    currentAudioClip = backGroundClipGroup1[UnityEngine.Random.Range(0, backGroundClipGroup1.Length)];
                }
                audioSource.clip = currentAudioClip;
                audioSource.Play();
                yield return new WaitForSeconds(currentAudioClip.length);

                if (backGroundClipGroup2.Length > 0)
                {
                    var tempAudioClip2 = currentAudioClip2;
                    // Prevent the same piece from being played twice in a row
                    while (backGroundClipGroup2.Length > 1 && currentAudioClip2 == tempAudioClip2)
                    {
                        currentAudioClip2 = backGroundClipGroup2[UnityEngine.Random.Range(0, backGroundClipGroup2.Length)];
                    }
                    audioSource.clip = currentAudioClip2;
                    audioSource.Play();
                    yield return new WaitForSeconds(currentAudioClip2.length);
                }



                // The pause comes after both groups have played, not between them.
                yield return new WaitForSeconds(delayBetween);
            }
        }

        /// <summary>
        /// Changes the clip on the shared source at once. The background coroutine keeps its own
        /// timing and replaces this clip at its next step.
        /// </summary>
        public void PlayRandomFromCollection()
        {
            audioSource.clip = backGroundClipGroup1[UnityEngine.Random.Range(0, backGroundClipGroup1.Length)];
            audioSource.Play();
        }
    }
}
