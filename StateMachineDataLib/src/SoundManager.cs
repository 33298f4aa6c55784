/*
 * Loads music groups and sound effects once, then plays music through a MusicController and plays
 * each sound effect on its own spawned AudioSource object under one persistent GameObject. Music
 * is chosen by MusicType. Gameplay music steps through numbered tracks, with the position kept in
 * SettingsManager, and when a track ends the controller's callback OnMusicStop picks what plays
 * next. Sound effects are looked up by SoundType in a table that Init fills, and each type has a
 * rule for what happens when it is already playing. Every live effect source is kept in a list
 * that OnUpdate must prune each frame and that SetSoundVolume walks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using UnityEngine;
using UtilsLib;
using MusicType = InterfacesLib.MusicType;

namespace StateMachineDataLib
{
    public class SoundManager : MusicSourceInfo.IListener
    {
        /// <summary>
        /// FindAllGameplayTrack probes at most this many numbered tracks.
        /// </summary>
        private const int MaxGameplayTrackCount = 10;
        private const string SoundManagerName = "SoundManager";
        private const string SoundManagerPref = "SoundManagerPref";
        private const string SoundSource2DPref = "SoundSource2DPref";
        private const string SoundSource3DPref = "SoundSource3DPref";
        private readonly Dictionary<MusicType, MusicGroup> MusicGroupDictionary = new Dictionary<MusicType, MusicGroup>();
        private readonly Dictionary<SoundType, SoundInfo> SoundDictionary = new Dictionary<SoundType, SoundInfo>();
        /// <summary>
        /// Every spawned effect source still tracked. Entries leave through OnUpdate,
        /// StopAndDespawn or StopSound.
        /// </summary>
        private readonly List<AudioSourceInfo> SoundSourceInfoList = new List<AudioSourceInfo>();
        private readonly System.Random Random = new System.Random();
        private readonly SettingsManager SettingsManager;
        private readonly AssetBundleManager AssetBundleManager;
        private GameObject SoundManagerGameObject;
        private MusicController MusicController;
        /// <summary>
        /// Guards Init, so a second call neither rebuilds the tables nor creates a second
        /// MusicController.
        /// </summary>
        private bool Inited;
        /// <summary>
        /// None when no group is playing, after StopMusic, or after a bare clip played through
        /// PlayMusic(AudioClip). PlayMusic(MusicType) compares against it so it doesn't restart the
        /// group already playing.
        /// </summary>
        private MusicType CurrentMusic;
        /// <summary>
        /// Number of gameplay tracks found, and 0 when none are found; it is the wrap point for the
        /// saved track index.
        /// </summary>
        private int GameplayTrackCount;

        public SoundManager(SettingsManager settingsManager, AssetBundleManager assetBundleManager)
        {
            SettingsManager = settingsManager;
            AssetBundleManager = assetBundleManager;

            // Init runs here, so the manager can be used right after construction and any later
            // Init call does nothing.
            Init();
        }

        public void Init()
        {
            if (Inited)
            {
                return;
            }

            Inited = true;

            // Gameplay and menu music come from the asset bundle manager; bonus-opening and win
            // music load through RenderHelper with a Sound/ prefix.
            InitMusic(MusicType.Gameplay, FindAllGameplayTrack());
            InitMusic(MusicType.Menu, FindTrack("music_track_start"));
            InitMusic(MusicType.BonusIsOpening, "music_track_bonusOpen");
            InitMusic(MusicType.MosaicGameWin, "mosaicWin");

            // The arguments are the key, the clip name under Sound/, the volume, loop, the rule
            // for when one is already playing, and the extra duration. Settings is the only
            // looping entry, and the Ignore entries never stack a second copy while one is live.
            InitSound(SoundType.ClickDefault, "click", 1f, false, OneInstanceStrategy.None, 0);
            InitSound(SoundType.WindowShow, "showWindow", 1f, false, OneInstanceStrategy.None, 0);
            InitSound(SoundType.WindowHide, "hideWindow", 1f, false, OneInstanceStrategy.None, 0);
            InitSound(SoundType.ButtonDisabled, "buttonDisabled", 1f, false, OneInstanceStrategy.None, 0);
            InitSound(SoundType.ShowGem, "showGem", 1f, false, OneInstanceStrategy.None, 0);
            InitSound(SoundType.ShowChest, "showChest", 1f, false, OneInstanceStrategy.None, 0);
            InitSound(SoundType.Settings, "soundSettings", 1f, true, OneInstanceStrategy.None, 0);

            InitSound(SoundType.MosaicSelection, "mosaicSelection", 1f, false, OneInstanceStrategy.None, 0);
            InitSound(SoundType.MosaicOk, "mosaicOpenColor", 1f, false, OneInstanceStrategy.Ignore, 0);
            InitSound(SoundType.MosaicDouble, "mosaicOpenColor3", 1f, false, OneInstanceStrategy.Ignore, 0);

            InitSound(SoundType.MosaicSuccessStep, "mosaicOpenDot", 1f, false, OneInstanceStrategy.Ignore, 0);
            InitSound(SoundType.MosaicErrorStep, "mosaicOpenMistake", 1f, false, OneInstanceStrategy.None, 0);
            InitSound(SoundType.MosaicCompletionIndividualFigure, "mosaicOpenFigure", 1f, false, OneInstanceStrategy.None, 0);
            InitSound(SoundType.MosaicCompletionFigureGroup, "mosaicOpenGroup", 1f, false, OneInstanceStrategy.Ignore, 0);

            InitSound(SoundType.MosaicPickUpLife, "mosaicPickLife", 1f, false, OneInstanceStrategy.None, 0);
            InitSound(SoundType.MosaicPickUpTime, "mosaicPickBonus", 1f, false, OneInstanceStrategy.None, 0);
            InitSound(SoundType.MosaicPickUpSkill, "mosaicPickEye", 1f, false, OneInstanceStrategy.None, 0);
            InitSound(SoundType.MosaicPickUpFillBucket, "mosaicPickArea", 1f, false, OneInstanceStrategy.None, 0);
            InitSound(SoundType.MosaicDialogShow, "dialogShow", 1f, false, OneInstanceStrategy.None, 0);

            // Comes last; it creates the MusicController that all of the music methods rely on.
            CreateGameObject();
        }

        /// <summary>
        /// Names each track by i + 1 for each index Helper.Traverse yields, and stops at the first
        /// track that is missing, so a gap hides every later track. Example: tracks 1 to 3 exist
        /// and 4 is missing, so the list holds three clips and GameplayTrackCount is 3.
        /// </summary>
        private List<AudioClip> FindAllGameplayTrack()
        {
            List<AudioClip> result = new List<AudioClip>();

            foreach (var i in Helper.Traverse(MaxGameplayTrackCount))
            {
                Maybe<AudioClip> audio = AssetBundleManager.LoadIfExist<AudioClip>(AssetBundleManager.AssetType.Music, string.Format("music_track_{0}", Helper.Digit2(i + 1)));
                if (audio.IsJust)
                {
                    result.Add(audio.Value);
                    GameplayTrackCount = i + 1;
                }
                else
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Loads with Load rather than LoadIfExist and wraps the single clip in a list so it fits
        /// the list overload of InitMusic.
        /// </summary>
        private List<AudioClip> FindTrack(string name)
        {
            AudioClip audio = AssetBundleManager.Load<AudioClip>(AssetBundleManager.AssetType.Music, name);
            var result = new List<AudioClip>();
            result.Add(audio);

            return result;
        }

        /// <summary>
        /// Builds a one-clip group through RenderHelper instead of the asset bundle manager.
        /// </summary>
        private void InitMusic(MusicType musicType, string path)
        {
            MusicGroupDictionary[musicType] = new MusicGroup
            {
                AudioClipList = new List<AudioClip> { RenderHelper.LoadAucioClip("Sound/" + path) }
            };
        }

        private void InitMusic(MusicType musicType, List<AudioClip> list)
        {
            MusicGroupDictionary[musicType] = new MusicGroup
            {
                AudioClipList = list
            };
        }

        /// <summary>
        /// Wraps the single clip in an array; PlaySound only ever plays the first element.
        /// </summary>
        private void InitSound(SoundType soundType, string path, float volume, bool loop, OneInstanceStrategy oneInstance, float additionalDuration)
        {
            SoundDictionary[soundType] = new SoundInfo(soundType, volume, loop, oneInstance, additionalDuration, new AudioClip[] { RenderHelper.LoadAucioClip("Sound/" + path) });
        }

        /// <summary>
        /// Reuses an object already named SoundManager if there is one. Otherwise it instantiates
        /// the prefab, renames it so later lookups find it, and marks it DontDestroyOnLoad so it
        /// survives scene loads along with the sources spawned under it. A new MusicController is
        /// made either way and registered with this object as its listener.
        /// </summary>
        private void CreateGameObject()
        {
            SoundManagerGameObject = GameObject.Find(SoundManagerName);

            if (SoundManagerGameObject == null)
            {
                SoundManagerGameObject = RenderHelper.CreateGameObject("Sound/SoundManagerPref");
                SoundManagerGameObject.name = SoundManagerName;
                GameObject.DontDestroyOnLoad(SoundManagerGameObject);
            }

            MusicController = new MusicController(SoundManagerGameObject);
            MusicController.SetListener(this);
        }

        public void PlayMusic(AudioClip audioClip)
        {
            // Resetting to None means a later PlayMusic(type) is never skipped, even for the group
            // that played before. If this clip stops, OnMusicStop passes a null clip to the
            // controller.
            CurrentMusic = MusicType.None;
            MusicController.PlayMusic(audioClip, SettingsManager.GetMusicVolume(), true);
        }

        /// <summary>
        /// Only a change of type starts playback; repeating the current type leaves the track
        /// playing.
        /// </summary>
        public void PlayMusic(MusicType type)
        {
            if (CurrentMusic != type)
            {
                CurrentMusic = type;
                PlayNextMusicInGroup();
            }
        }

        public void StopMusic()
        {
            MusicController.StopMusic();
            CurrentMusic = MusicType.None;
        }

        private void PlayNextMusicInGroup()
        {
            AudioClip audioClip = GetMusicGroupNextAudioClip(CurrentMusic);
            bool loop = GetMusicGroupLoop(CurrentMusic);
            MusicController.PlayMusic(audioClip, SettingsManager.GetMusicVolume(), loop);
        }

        /// <summary>
        /// Only Menu loops. The other groups play once, so at the end of each track OnMusicStop
        /// decides what comes next.
        /// </summary>
        private bool GetMusicGroupLoop(MusicType musicType)
        {
            switch (musicType)
            {
                case MusicType.None:
                    return false;
                case MusicType.Menu:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Gameplay advances the saved index before reading it and wraps at GameplayTrackCount.
        /// Example: with a count of 3 and a stored 2, the index goes to 3, then wraps to 0, and the
        /// first track plays. This needs at least one track: with none, the index resets to 0 and
        /// reading the empty list throws.
        /// </summary>
        private AudioClip GetMusicGroupNextAudioClip(MusicType musicType)
        {
            switch (musicType)
            {
                case MusicType.None:
                    return null;
                case MusicType.Gameplay:
                    SettingsManager.GameplayTrack.Value++;
                    if (SettingsManager.GameplayTrack.Value >= GameplayTrackCount)
                    {
                        SettingsManager.GameplayTrack.Value = 0;
                    }

                    return MusicGroupDictionary[musicType].AudioClipList[SettingsManager.GameplayTrack.Value];
            }

            // Every other group gives its first clip. A type with no entry throws
            // KeyNotFoundException.
            return MusicGroupDictionary[musicType].AudioClipList.First();
        }

        public void PlaySound(AudioClip audioClip, bool loop)
        {
            // The ad hoc info uses type None, volume 1 and no clip array, and it skips the
            // already-playing check. StopAndDespawn(SoundType.None) therefore reaches all such
            // sounds.
            var soundInfo = new SoundInfo(SoundType.None, 1, loop, OneInstanceStrategy.Ignore, 0, null);
            PlaySound(audioClip, soundInfo, SoundManagerGameObject.transform);
        }

        public void PlaySound(SoundType type)
        {
            PlaySound(type, SoundManagerGameObject.transform);
        }

        /// <summary>
        /// An unregistered type, None included, throws KeyNotFoundException. If one of the type is
        /// already live, Restart replays the first match, Ignore drops the request, and None or any
        /// other value falls through and spawns a parallel copy.
        /// </summary>
        private void PlaySound(SoundType type, Transform transform)
        {
            SoundInfo soundInfo = SoundDictionary[type];
            AudioClip audioClip = soundInfo.AudioClipList.First();
            OneInstanceStrategy oneInstance = soundInfo.OneInstance;

            if (IsPlaying(type))
            {
                switch (oneInstance)
                {
                    case OneInstanceStrategy.Restart:
                        Restart(type);
                        return;
                    case OneInstanceStrategy.Ignore:
                        return;
                }
            }

            PlaySound(audioClip, soundInfo, transform);
        }

        /// <summary>
        /// Spawns the source from the 2D prefab at zero offset under the given transform. The
        /// object is named after the clip so it can be found in the hierarchy, and it takes the
        /// current sound volume from settings.
        /// </summary>
        private void PlaySound(AudioClip audioClip, SoundInfo soundInfo, Transform transform)
        {
            GameObject soundSourceObject = RenderHelper.CreateGameObject("Sound/SoundSource2DPref");
            soundSourceObject.name = "SoundSource_" + audioClip.name;
            soundSourceObject.transform.parent = transform;
            soundSourceObject.transform.localPosition = Vector3.zero;
            AudioSource audioSource = soundSourceObject.GetComponent<AudioSource>();
            var info = new AudioSourceInfo(1, soundInfo, audioSource, audioClip, transform);
            info.RefreshVolume(SettingsManager.GetSoundVolume());
            SoundSourceInfoList.Add(info);
        }

        public void StopAndDespawn(SoundType type)
        {
            // ToList copies the matches first, because the inner call removes from
            // SoundSourceInfoList and changing it while enumerating would throw
            // InvalidOperationException.
            List<AudioSourceInfo> list = SoundSourceInfoList.Where(sourceInfo => sourceInfo.SoundInfo.SoundType == type).ToList();

            foreach (AudioSourceInfo sourceInfo in list)
            {
                StopAndDespawn(sourceInfo);
            }
        }

        public void StopAndDespawn(AudioSourceInfo sourceInfo)
        {
            // A null entry is ignored. Otherwise the entry is untracked and its GameObject
            // destroyed.
            if (sourceInfo != null)
            {
                SoundSourceInfoList.Remove(sourceInfo);
                RenderHelper.DestroyGameObject(sourceInfo.AudioSource.gameObject);
            }
        }

        /// <summary>
        /// Matches by clip reference, so every source using that clip stops whatever its SoundType,
        /// ad hoc sounds included. Each match's GameObject is destroyed inside the RemoveAll
        /// predicate.
        /// </summary>
        public void StopSound(AudioClip audioClip)
        {
            SoundSourceInfoList.RemoveAll(sourceInfo =>
                                               {
                                                   if (sourceInfo.AudioClip == audioClip)
                                                   {
                                                       RenderHelper.DestroyGameObject(sourceInfo.AudioSource.gameObject);
                                                       return true;
                                                   }

                                                   return false;
                                               });
        }

        /// <summary>
        /// Must be called every frame; StateMachineData.SoundManagerOnUpdate does this once
        /// InitData has run.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            MusicController.OnUpdate(elapse);

            SoundSourceInfoList.RemoveAll(audioSourceInfo =>
                {
                    // Unity's == reports a destroyed component as null, so an object already gone
                    // is only dropped and not destroyed again.
                    if (audioSourceInfo.AudioSource == null)
                    {
                        return true;
                    }

                    if (audioSourceInfo.NeedDestroy())
                    {
                        audioSourceInfo.Destroy();
                        return true;
                    }

                    return false;
                });
        }

        /// <summary>
        /// First throws when nothing matches; the only caller reaches this after IsPlaying found a
        /// match. Only the first matching source restarts.
        /// </summary>
        private void Restart(SoundType soundType)
        {
            AudioSourceInfo sourceInfo = SoundSourceInfoList.First(s => s.SoundInfo.SoundType == soundType);
            sourceInfo.AudioSource.Stop();
            sourceInfo.AudioSource.Play();
        }

        /// <summary>
        /// Tests whether the type is tracked, not whether its source is audible right now.
        /// </summary>
        private bool IsPlaying(SoundType soundType)
        {
            return SoundSourceInfoList.Any(s => s.SoundInfo.SoundType == soundType);
        }

        /// <summary>
        /// Reaches live sources only. New sources read SettingsManager.GetSoundVolume when spawned,
        /// so the setting must change too before later sounds use this volume.
        /// </summary>
        public void SetSoundVolume(float volume)
        {
            foreach (AudioSourceInfo sourceInfo in SoundSourceInfoList)
            {
                sourceInfo.RefreshVolume(volume);
            }
        }

        public void SetMusicVolume(float volume)
        {
            MusicController.SetMusicVolume(volume);
        }

        public void OnMusicStop()
        {
            // Win and bonus-opening music hand back to gameplay. Because CurrentMusic differs,
            // PlayMusic advances to the next gameplay track.
            if (CurrentMusic == MusicType.MosaicGameWin || CurrentMusic == MusicType.BonusIsOpening)
            {
                PlayMusic(MusicType.Gameplay);
            }
            else
            {
                // Gameplay moves to its next track, other groups replay their first clip, and None
                // passes a null clip.
                PlayNextMusicInGroup();
            }
        }

        /// <summary>
        /// Clips for one music type. Only Gameplay reads past the first clip.
        /// </summary>
        private class MusicGroup
        {
            public List<AudioClip> AudioClipList;
        }
    }
}
