/*
 * Sound and music contract built on IStateMachineCm. It plays and stops sounds by clip or
 * SoundType and switches music by MusicType or clip. It also reads and writes sound volume, music
 * volume and music enabling, and each setter takes a save flag.
 */
using InterfacesLib;
using UnityEngine;

namespace GuiLib
{
    public interface IStateMachineSm : IStateMachineCm
    {
        void PlaySound(AudioClip audioClip, bool loop);
        void PlaySound(SoundType soundType);

        void StopSound(AudioClip audioClip);

        void PlayMusic(MusicType musicType);

        void PlayMusic(AudioClip audioClip);

        void StopAndDespawn(SoundType type);

        void SetSoundVolume(float volume, bool save);

        void SetMusicVolume(float volume, bool save);

        void SetMusicEnabled(bool enabled, bool save);

        void StopMusic();

        float GetSoundVolume();

        float GetMusicVolume();

        bool GetMusicEnabled();
    }
}
