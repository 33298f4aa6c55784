/*
 * Wraps one sound on its own AudioSource. The constructor sets the clip and loop flag and starts
 * playback at once. RefreshVolume combines three volume factors. NeedDestroy tells the owner when
 * playback has stopped and the extra hold time has passed, and Destroy then removes the source's
 * GameObject.
 */
using System;
using GuiLib;
using UnityEngine;

namespace StateMachineDataLib
{
    public class AudioSourceInfo
    {
        public float CurrentVolume;
        public SoundInfo SoundInfo;
        public AudioSource AudioSource;
        public AudioClip AudioClip;
        public Transform Transform;
        public DateTime EndTime;

        public AudioSourceInfo(float currentVolume, SoundInfo soundInfo, AudioSource audioSource, AudioClip audioClip, Transform transform)
        {
            CurrentVolume = currentVolume;
            SoundInfo = soundInfo;
            AudioSource = audioSource;
            AudioClip = audioClip;
            Transform = transform;
            AudioSource.loop = soundInfo.Loop;
            AudioSource.clip = audioClip;
            AudioSource.Play();
            // The record stays alive for AdditionalDuration seconds after the start even if the
            // clip ends sooner, because NeedDestroy requires both conditions.
            EndTime = DateTime.Now + TimeSpan.FromSeconds(soundInfo.AdditionalDuration);
        }

        public void Destroy()
        {
            RenderHelper.DestroyGameObject(AudioSource.gameObject);
        }

        public void RefreshVolume(float soundVolume)
        {
            // Global, per-sound and per-instance volume are multiplied; for example 0.5 * 0.8 * 1
            // gives 0.4.
            AudioSource.volume = soundVolume * SoundInfo.SelfVolume * CurrentVolume;
        }

        public bool NeedDestroy()
        {
            return !AudioSource.isPlaying && DateTime.Now > EndTime;
        }
    }
}
