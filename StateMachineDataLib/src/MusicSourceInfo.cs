/*
 * Drives one music AudioSource through fade-in and fade-out with a MoveableBool ramp at speed 0.3.
 * OnUpdate sets the source volume to the ramp times the global volume and stops the source once
 * the ramp is zero. For a non-looping clip it also notifies the listener once, when playback comes
 * within FadeoutShift seconds of the clip's end.
 */
using GuiLib;
using UnityEngine;
using UtilsLib;

namespace StateMachineDataLib
{
    public class MusicSourceInfo
    {
        private const float FadeoutShift = 2;
        private readonly UtilsLib.MoveableBool Volume = new UtilsLib.MoveableBool(false);

        private readonly AudioSource AudioSource;

        private IListener Listener;

        private bool IsPlaying;

        private bool NeedTrigger;

        private float GlobalSoundVolume;

        public MusicSourceInfo(AudioSource audioSource)
        {
            AudioSource = audioSource;
            Volume.SetSpeed(0.3f);
        }

        public void SetListener(IListener listener)
        {
            Listener = listener;
        }

        public void OnUpdate(float elapse)
        {
            if (IsPlaying)
            {
                Volume.OnUpdate(elapse);
                AudioSource.volume = GlobalSoundVolume * Volume.ValueFloat;
                if (Volume.IsZero())
                {
                    AudioSource.Stop();
                    IsPlaying = false;
                }

                // For example, a 120-second clip fires this check once time passes 118.
                // NeedTrigger limits it to one call per non-looping Play, and Stop clears it, so a
                // stopped track never reports. A listener must be set before a non-looping clip
                // reaches this point.
                if (AudioSource.time > AudioSource.clip.length - FadeoutShift && NeedTrigger)
                {
                    NeedTrigger = false;
                    Listener.OnMusicStop();
                }
            }
        }

        public void Play(AudioClip audioClip, bool loop)
        {
            IsPlaying = true;
            NeedTrigger = !loop;
            Volume.Set(false, true);
            Volume.Set(true);
            AudioSource.clip = audioClip;
            AudioSource.loop = loop;
            // The volume stays silent until the next OnUpdate applies the ramp.
            AudioSource.volume = 0;
            AudioSource.Play();
        }

        public void Stop()
        {
            NeedTrigger = false;
            Volume.Set(false);
        }

        public void RefreshVolume(float soundVolume)
        {
            // Only stores the level; it reaches the AudioSource on the next OnUpdate while the
            // source is playing.
            GlobalSoundVolume = soundVolume;
        }

        public interface IListener
        {
            void OnMusicStop();
        }
    }
}
