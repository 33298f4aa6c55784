/*
 * Plays background music on two AudioSources, found as named children of the sound manager object,
 * and alternates between them so one track can fade out while the next fades in. PlayMusic starts
 * a fade-out on the current source, switches to the other one and plays the new clip there.
 * OnUpdate must run every frame on both sources to advance their fades. Volume changes and the
 * listener go to both sources.
 */
using GuiLib;
using UtilsLib;
using UnityEngine;

namespace StateMachineDataLib
{
    public class MusicController
    {
        private const string MusicSource1Name = "MusicSource1";
        private const string MusicSource2Name = "MusicSource2";

        private readonly MusicSourceInfo MusicSourceInfo1;

        private readonly MusicSourceInfo MusicSourceInfo2;

        /// <summary>
        /// Always holds MusicSourceInfo1 or MusicSourceInfo2 and starts at the first, which is what
        /// the swap below relies on.
        /// </summary>
        private MusicSourceInfo CurrentMusicSourceInfo;

        public MusicController(GameObject soundManagerGameObject)
        {
            MusicSourceInfo1 = new MusicSourceInfo(RenderHelper.GetChild(soundManagerGameObject, MusicSource1Name).GetComponent<AudioSource>());
            MusicSourceInfo2 = new MusicSourceInfo(RenderHelper.GetChild(soundManagerGameObject, MusicSource2Name).GetComponent<AudioSource>());
            CurrentMusicSourceInfo = MusicSourceInfo1;
        }

        public void SetListener(MusicSourceInfo.IListener listener)
        {
            MusicSourceInfo1.SetListener(listener);
            MusicSourceInfo2.SetListener(listener);
        }

        public void OnUpdate(float elapse)
        {
            MusicSourceInfo1.OnUpdate(elapse);
            MusicSourceInfo2.OnUpdate(elapse);
        }

        public void PlayMusic(AudioClip audioClip, float musicVolume, bool loop)
        {
            // Stop only aims the old source's ramp at off; the old track keeps sounding until a
            // later OnUpdate finds its volume at zero.
            CurrentMusicSourceInfo.Stop();

            if (CurrentMusicSourceInfo == MusicSourceInfo1)
            {
                CurrentMusicSourceInfo = MusicSourceInfo2;
            }
            else if (CurrentMusicSourceInfo == MusicSourceInfo2)
            {
                CurrentMusicSourceInfo = MusicSourceInfo1;
            }
            else
            {
                throw new ImpossibleHappenException();
            }

            // With a null clip the current music just fades out and the other source stays silent,
            // but the swap of the current source still happens.
            if (audioClip != null)
            {
                CurrentMusicSourceInfo.Play(audioClip, loop);
                // The source starts at volume zero, so the level set here takes effect through the
                // fade-in on later updates.
                CurrentMusicSourceInfo.RefreshVolume(musicVolume);
            }
        }

        public void StopMusic()
        {
            CurrentMusicSourceInfo.Stop();
        }

        /// <summary>
        /// The level goes to both sources, so a track that is still fading out also follows the new
        /// volume.
        /// </summary>
        public void SetMusicVolume(float volume)
        {
            MusicSourceInfo1.RefreshVolume(volume);
            MusicSourceInfo2.RefreshVolume(volume);
        }
    }
}
