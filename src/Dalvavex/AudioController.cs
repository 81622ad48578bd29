/*
 * Plays the game's music and sound effects through three child AudioSources found by name in
 * Awake, and exposes them through static methods that all route back to the single scene instance.
 * Start reads both volumes from ConfigController and launches a coroutine that checks once a
 * second and starts a random track whenever the music source has stopped while playMusic is set.
 * Muting fades the main music source in fifty steps. coroutineCounter rises when a fade-out
 * finishes and falls with each unmute, so the volume returns only after the last pending unmute. A
 * second music source can play a clip while the main one is faded to silence.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Dalvavex
{
    public class AudioController : MonoBehaviour
    {
        public AudioSettings audioSettings;
        /// <summary>
        /// Set in Awake. Every static method that starts a coroutine or reads an inspector field
        /// goes through it, so an AudioController must have woken before any of them is called.
        /// </summary>
        static AudioController instance;

        [Header("Sources")]
        static AudioSource musicSourceStatic;
        static AudioSource FXSourceStatic;
        static AudioSource musicSource2ndStatic;
        /// <summary>
        /// Index into soundTrack.clips of the track last chosen. PlayRandomMusic rerolls to avoid
        /// repeating it.
        /// </summary>
        static int currentTrack;
        /// <summary>
        /// When true, KeepMusic treats a stopped music source as a finished track and starts
        /// another. StopMusic and FreezeMusic clear it.
        /// </summary>
        static bool playMusic;
        /// <summary>
        /// The configured music volume. Unmuting fades back up to it, and the size of each mute
        /// step is measured from it.
        /// </summary>
        static float baseMusicVolume;
        static float baseFXVolume;
        /// <summary>
        /// Number of finished fade-outs not yet matched by an unmute.
        /// </summary>
        static int coroutineCounter;

        public SoundTrack soundTrack;
        public SoundTrack testFX;
        public SoundTrack noBeeps;
        void Awake()
        {
            instance = this;
            // The children must carry exactly these names. If one is missing, Find returns null
            // and reading .gameObject throws.
            musicSourceStatic = transform.Find("Music@").gameObject.GetComponent<AudioSource>();
            musicSource2ndStatic = transform.Find("Music2nd@").gameObject.GetComponent<AudioSource>();
            FXSourceStatic = transform.Find("FX@").gameObject.GetComponent<AudioSource>();
        }
       
        void Start()
        {
            // The volume setters write straight onto the sources, so this needs Awake to have
            // found them first.
            MusicVolume = ConfigController.GetConfigEntityFloatValue("MusicVolume");
            FXVolume = ConfigController.GetConfigEntityFloatValue("FXVolume");

            // The music-keeping loop starts only here and runs for as long as this object does.
            StartCoroutine(KeepMusic());
        }
        public static void ChangeFxVolume(float newVolume)
        {
            FXVolume = newVolume;
        }
        /// <summary>
        /// Plays the test effect after the change, so the new level can be heard.
        /// </summary>
        public void ChangeFxVolumePlayer(float newVolume)
        {
            ChangeFxVolume(newVolume);
            PlayExampleFX();
        }
        public static void ChangeMusicVolume(float newVolume)
        {
            MusicVolume = newVolume;
        }

        public void ChangeMusicVolumePlayer(float newVolume)
        {
            ChangeMusicVolume(newVolume);
        }
        public static void PlayFX(AudioClip toPlay, bool mute)
        {
            // While an effect is playing, the request is dropped. PlayFXNow interrupts the current
            // effect instead.
            if (!FXSourceStatic.isPlaying)
            {
                PlayFXNow(toPlay, mute);
            }
        }
        public static void PlayFXNow(AudioClip toPlay, bool mute)
        {
            instance.StartCoroutine(instance.FXCoroutine(toPlay, mute));
        }
        /// <summary>
        /// With mute set, playback waits until the fade-out has finished. It then waits for the
        /// clip's length and starts an unmute, which balances the counter raised by Mute. Without
        /// mute, the clip plays at once.
        /// </summary>
        IEnumerator FXCoroutine(AudioClip toPlay, bool mute)
        {
            FXSourceStatic.clip = toPlay;     
            if (mute)
            {
                yield return StartCoroutine(Mute(instance.audioSettings.musicMutedVolume, instance.audioSettings.mutingTime));
            }
            FXSourceStatic.Play();
            if (mute)
            {
                yield return new WaitForSeconds(toPlay.length);
                UnMuteMusic();
            }
        }
        public static void MuteMusic()
        {
            instance.StartCoroutine(instance.Mute(instance.audioSettings.musicMutedVolume, instance.audioSettings.mutingTime));
        }
        /// <summary>
        /// Each call must later be matched by UnMuteMusic, or coroutineCounter stays above zero and
        /// the music never fades back.
        /// </summary>
        public static void MuteMusicSpecific(float musicMutedVolumeS, float mutingTimeS)
        {
            instance.StartCoroutine(instance.Mute(musicMutedVolumeS, mutingTimeS));
        }
        IEnumerator Mute(float givenMutedVolume, float givenMutingTime)
        {
            float iterations = 50f;


            while (musicSourceStatic.volume > givenMutedVolume)
            {

                // Each step removes a fiftieth of the gap between the base volume and the target.
                // With base 0.8 and target 0.2, the step is 0.012, taken every mutingTime/50
                // seconds. The loop stops at the first value at or below the target, so the last
                // step can land slightly under it.
                musicSourceStatic.volume = musicSourceStatic.volume - (baseMusicVolume - givenMutedVolume) / iterations;
                yield return new WaitForSeconds(givenMutingTime / iterations);
            }
            // This runs even when the volume was already at or below the target and no fading
            // happened.
            coroutineCounter++;
        }
        public static void UnMuteMusic()
        {
            instance.StartCoroutine(instance.UnMute());
        }
        IEnumerator UnMute()
        {
            
            float iterations = 50f;
            // With two overlapping mutes the counter is 2, so the first unmute brings it to 1 and
            // leaves the music quiet. Only the second one fades it back.
            coroutineCounter--;
            if (coroutineCounter == 0)
            {
               
                    // Fifty equal steps from the volume the fade starts at, whatever it was muted to.
                    float step = (baseMusicVolume - musicSourceStatic.volume) / iterations;
                    // Ends at the first value at or above the base volume. Each step waits
                    // unMutingTime/50 seconds.
                    while (musicSourceStatic.volume < baseMusicVolume)
                    {

                        musicSourceStatic.volume = musicSourceStatic.volume + step;
                        yield return new WaitForSeconds(instance.audioSettings.unMutingTime / iterations);

                    }
                
                
            }

        }
        public static bool IsFXPlaying()
        {
            return FXSourceStatic.isPlaying;
        }
        public static void StopFX()
        {
            FXSourceStatic.Stop();
            FXSourceStatic.clip = null;
        }
        public static void FreezeFX()
        {
            // Pause keeps the playback position, so MeltFX resumes the effect where it stopped,
            // unlike the music freeze.
            FXSourceStatic.Pause();
        }
        public static void MeltFX()
        {
            FXSourceStatic.UnPause();
        }
        /// <summary>
        /// Uses Stop, not Pause, so MeltMusic restarts the clip from the beginning. playMusic is
        /// false until then, so KeepMusic does not start another track meanwhile.
        /// </summary>
        public static void FreezeMusic()
        {
            musicSourceStatic.Stop();
            playMusic = false;
        }
        public static void MeltMusic()
        {
            musicSourceStatic.Play();
            playMusic = true;
        }
        IEnumerator KeepMusic()
        {
            while (true)
            {

                // Because this is polled once a second, up to a second of silence can pass between
                // one track ending and the next starting.
                if (musicSourceStatic.isPlaying == false && playMusic == true)
                {
                    PlayRandomMusic();
                }
             
                yield return new WaitForSeconds(1);
            }
        }
        public static void PlayRandomMusic()
        {
            // Range with int arguments excludes the upper bound, so rand always indexes a valid
            // clip of a non-empty list.
            int rand = UnityEngine.Random.Range(0, instance.soundTrack.clips.Length);
            Debug.Log("Music!");
            Debug.Log(rand.ToString());
            if (instance.soundTrack.clips.Length > 1)
            {
                Debug.Log("instance.soundTrack.clips.Length > 1");
                // With three clips and currentTrack 1, a draw of 1 is redrawn until it gives 0 or
                // 2. A single-clip list skips this and repeats its clip.
                while (rand == currentTrack)
                {
                    rand = UnityEngine.Random.Range(0, instance.soundTrack.clips.Length);
                }
            }

            currentTrack = rand;
            musicSourceStatic.clip = instance.soundTrack.clips[currentTrack];
            musicSourceStatic.Play();
            playMusic = true;
        }
        public static void PlaySpecyficMusic(int whichOne)
        {
            currentTrack = whichOne;
            // If soundTrack is null, the source replays whatever clip it already holds.
            if (instance.soundTrack != null)
            {
                musicSourceStatic.clip = instance.soundTrack.clips[whichOne];
            }
            musicSourceStatic.Play();
            playMusic = true;
        }
        /// <summary>
        /// Leaves currentTrack unchanged. Since playMusic is set, KeepMusic picks a random
        /// soundtrack track once this clip ends.
        /// </summary>
        public static void PlaySpecyficMusic(AudioClip givenClip)
        {
            musicSourceStatic.clip = givenClip;
            musicSourceStatic.Play();
            playMusic = true;
        }
        public static void StopMusic()
        {
            musicSourceStatic.Stop();
            playMusic = false;
        }
        #region Properties 
        public static float FXVolume
        {
            get
            {
                
                return baseFXVolume ;
            }

            set
            {
                baseFXVolume = value;
                // Only the shared FX source is set here. AutoSourceController reads this value
                // itself each time it plays.
                FXSourceStatic.volume = baseFXVolume;
            }
        }
        public static float MusicVolume
        {
            get
            {
               
                return baseMusicVolume ;
            }

            set
            {
                baseMusicVolume = value;
                // Both music sources follow the setting. Setting it during a mute makes the main
                // source jump straight to the new volume.
                musicSourceStatic.volume = baseMusicVolume;
                musicSource2ndStatic.volume = baseMusicVolume;
            }
        }
        #endregion
        static void PlayExampleFX()
        {
            PlayFXNow(instance.testFX.clips[0], false);
        }
        public static void PlayNoBeepClip()
        {
            // Picks a random noBeeps clip and interrupts any effect that is playing.
            PlayFXNow(instance.noBeeps.clips[UnityEngine.Random.Range(0,instance.noBeeps.clips.Length)], false);
        }
        /// <summary>
        /// The music is not restarted. The new list is used from the next random pick, and
        /// currentTrack still holds an index into the old one.
        /// </summary>
        public static void SetGivenSoundtrack(SoundTrack value)
        {
            instance.soundTrack = value;
        }
        public static float GiveMutingSum()
        {
            return instance.audioSettings.mutingTime * 2;
        }

        public static void PlayOnSecond(AudioClip givenAudioClip)
        {
            instance.StartCoroutine(instance.PlayOnSecondCo(givenAudioClip));
        }
        /// <summary>
        /// The fade coroutine and the wait run side by side over the same mutingTimeSpec, so the
        /// second clip starts about when the main music reaches zero.
        /// </summary>
        IEnumerator PlayOnSecondCo(AudioClip givenAudioClip)
        {
            MuteMusicSpecific(0, instance.audioSettings.mutingTimeSpec );
            yield return new WaitForSeconds(instance.audioSettings.mutingTimeSpec);
            musicSource2ndStatic.clip = givenAudioClip;
            musicSource2ndStatic.Play();
        }
        /// <summary>
        /// The unmute balances the counter raised by the MuteMusicSpecific call in PlayOnSecondCo.
        /// </summary>
        public static void BackTo1st()
        {
            musicSource2ndStatic.Stop();
            UnMuteMusic();
        }

    }



}
