/*
 * Settings for one kind of sound: its key, base volume, whether it loops, what to do when one is
 * already playing, an extra duration, and its clips.
 */
using InterfacesLib;
using UnityEngine;

namespace StateMachineDataLib
{
    public class SoundInfo
    {
        public readonly SoundType SoundType;
        public readonly float SelfVolume;
        public readonly bool Loop;
        public readonly OneInstanceStrategy OneInstance;
        public readonly float AdditionalDuration;
        /// <summary>
        /// Unlike the other fields this array can be reassigned, and it may be null:
        /// SoundManager.PlaySound(AudioClip, bool) builds a SoundInfo with no clip list.
        /// </summary>
        public AudioClip[] AudioClipList;

        public SoundInfo(SoundType soundType, float selfVolume, bool loop, OneInstanceStrategy oneInstance, float additionalDuration, AudioClip[] audioClipList)
        {
            SoundType = soundType;
            SelfVolume = selfVolume;
            Loop = loop;
            OneInstance = oneInstance;
            AdditionalDuration = additionalDuration;
            AudioClipList = audioClipList;
        }
    }
}
