/*
 * Plays a scripted dialog by turning its actions into effect processes. StartDialog saves the
 * music volume and the closing action, resets the position, and queues a start effect. StartDialog
 * and Next then walk DialogActionList from the saved index, batch actions into a MoveResult up to
 * and including the next phrase, and pass the batch to FxController.Execute. When no phrase
 * remains, StopDialog hides what is shown, queues the closing action, restores the volume and
 * stops played sounds. LastPhraseDialogAction tracks what is on screen so it can be hidden with
 * the matching effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CategoryTheoryLib;
using DataBaseLib;
using StateMachineDataLib;
using GuiLib;
using UnityEngine;

namespace LevelMenuStateLib {
    public class DialogController {
        /// <summary>
        /// StopDialog passes true to DialogEndFxProcess only for None; every other value passes
        /// false and then queues a load process.
        /// </summary>
        public enum AfterDialogActionType {
            None,
            LoadNextEpisode,
            LoadNextEpisodeAutoPlay,
            LoadThisEpisodeAutoPlayEnd,
            LoadFirstLevel,
            LoadMainMenu,
        }

        private readonly IStateMachineAbm StateMachineAbm;
        private readonly IStateMachineDb StateMachineDb;
        private readonly IStateMachineSm StateMachineSm;
        private readonly LevelMenuFxController FxController;
        private readonly Index1<EpisodeSet> CurrentEpisodeIndex;

        /// <summary>
        /// Clips started by PlaySoundDialogAction. StopDialog gives StopSoundFxProcess a copy
        /// because this list is cleared right after.
        /// </summary>
        private readonly List<AudioClip> AudioClipList = new List<AudioClip>();

        /// <summary>
        /// The phrase on screen, or null when none is. HideLast picks its hide effect from it, and
        /// Execute compares its Pers to spot a continuing speaker.
        /// </summary>
        private PhraseDialogAction LastPhraseDialogAction = null;

        public DialogController(IStateMachineAbm stateMachineAbm, IStateMachineDb stateMachineDb, IStateMachineSm stateMachineSm, Index1<EpisodeSet> episodeIndex, LevelMenuFxController fxController) {
            StateMachineAbm = stateMachineAbm;
            StateMachineDb = stateMachineDb;
            StateMachineSm = stateMachineSm;
            FxController = fxController;
            CurrentEpisodeIndex = episodeIndex;
        }

        private DialogTable CurrentDialog;
        /// <summary>
        /// Set to -1 before the first action. Show pre-increments it, so it names the last action
        /// processed.
        /// </summary>
        private int CurrentDialogPhraseIndex;
        private AfterDialogActionType AfterDialogAction;

        /// <summary>
        /// Captured at StartDialog. Volume actions scale it and StopDialog restores it.
        /// </summary>
        private float StartMusicVolume;

        /// <summary>
        /// Must run before Next, since Show reads CurrentDialog. The volume is read before any
        /// action can change it, and the start effect is queued ahead of the first batch.
        /// </summary>
        public void StartDialog(DialogTable dialogTable, AfterDialogActionType afterDialogAction) {
            MoveResult fxChangeRecord = new MoveResult();

            StartMusicVolume = StateMachineSm.GetMusicVolume();

            AfterDialogAction = afterDialogAction;

            CurrentDialog = dialogTable;
            CurrentDialogPhraseIndex = -1; // nessuna Phrase finora va via
            LastPhraseDialogAction = null;
            fxChangeRecord.AddAfterLast(new DialogStartFxProcess());

            Show(fxChangeRecord);
            FxController.Execute(fxChangeRecord);
        }

        /// <summary>
        /// Queues actions up to the next phrase. After the last phrase, this call closes the dialog
        /// instead.
        /// </summary>
        public void Next() {
            MoveResult fxChangeRecord = new MoveResult();
            Show(fxChangeRecord);
            FxController.Execute(fxChangeRecord);
        }

        /// <summary>
        /// Example with [SetActive, Phrase A, Pause, Phrase B]: from -1, the first call runs
        /// SetActive (false) and Phrase A (true), leaving index 1. The next call runs Pause and
        /// Phrase B, leaving index 3. The third call skips the loop since 3 + 1 equals the count 4,
        /// executed stays false, and StopDialog runs. An empty list stops at once.
        /// </summary>
        private void Show(MoveResult moveResult) {
            bool executed = false;
            while (!executed && CurrentDialogPhraseIndex + 1 < CurrentDialog.DialogActionList.Count) {
                CurrentDialogPhraseIndex++;
                DialogAction dialogAction = CurrentDialog.DialogActionList[CurrentDialogPhraseIndex];
                executed = Execute(moveResult, dialogAction);
            }

            // Requiring !executed keeps the last phrase on screen until one more Next.
            if (CurrentDialogPhraseIndex + 1 >= CurrentDialog.DialogActionList.Count && !executed) { // Stop
                StopDialog(moveResult);
            }
        }

        private void StopDialog(MoveResult moveResult) {
            HideLast(moveResult);

            switch (AfterDialogAction) {
                case AfterDialogActionType.None:
                    moveResult.AddAfterLast(new DialogEndFxProcess(true));
                    break;
                case AfterDialogActionType.LoadNextEpisode:
                    moveResult.AddAfterLast(new DialogEndFxProcess(false));
                    moveResult.AddAfterLast(new LoadEpisodeFxProcess(CurrentEpisodeIndex.Plus(1), LevelMenuOption.None));
                    break;
                case AfterDialogActionType.LoadNextEpisodeAutoPlay:
                    moveResult.AddAfterLast(new DialogEndFxProcess(false));
                    moveResult.AddAfterLast(new LoadEpisodeFxProcess(CurrentEpisodeIndex.Plus(1), LevelMenuOption.PlayDialogStart));
                    break;
                case AfterDialogActionType.LoadFirstLevel:
                    moveResult.AddAfterLast(new DialogEndFxProcess(false));
                    moveResult.AddAfterLast(new LoadMosaicFxProcess(new LevelNumber(CurrentEpisodeIndex, SetInfoHelper.SublevelSet.MinIndex)));
                    break;
                case AfterDialogActionType.LoadMainMenu:
                    moveResult.AddAfterLast(new DialogEndFxProcess(false));
                    moveResult.AddAfterLast(new LoadMainMenuFxProcess());
                    break;
                case AfterDialogActionType.LoadThisEpisodeAutoPlayEnd:
                    moveResult.AddAfterLast(new DialogEndFxProcess(false));
                    moveResult.AddAfterLast(new LoadEpisodeFxProcess(CurrentEpisodeIndex, LevelMenuOption.PlayDialogEnd));
                    break;
                default:
                    throw new Exception();
            }

            // Restores the saved volume after every closing action, undoing any
            // SetMusicVolumeDialogAction.
            moveResult.AddAfterLast(new SetMusicVolumeFxProcess(StartMusicVolume));

            if (AudioClipList.Any()) {
                moveResult.AddAfterLast(new StopSoundFxProcess(new List<AudioClip>(AudioClipList)));
            }
            AudioClipList.Clear();
        }

        /// <summary>
        /// Returns true only for phrases, which ends the loop in Show. Other actions return false
        /// so they batch with what follows. Unknown types throw.
        /// </summary>
        private bool Execute(MoveResult moveResult, DialogAction /*not null*/ dialogAction) {
            Debug.Log("Execute " + dialogAction.GetType().Name);
            switch (dialogAction) {
                case PhraseDialogAction phraseDialogAction: {
                    // Same speaker: only the text is swapped in the balloon already shown, and
                    // LastPhraseDialogAction stays the earlier phrase.
                    if (LastPhraseDialogAction != null && LastPhraseDialogAction.Pers == phraseDialogAction.Pers) {
                        moveResult.AddAfterLast(new DialogHideTextFxProcess());
                        moveResult.AddAfterLast(new DialogShowTextFxProcess(phraseDialogAction.TranslateText));
                        return true;
                    }
                    else {
                        HideLast(moveResult);
                        Show(moveResult, phraseDialogAction);
                        return true;
                    }
                }
                case SetActiveDialogAction setActiveDialogAction: {
                    moveResult.AddAfterLast(new SetActiveFxProcess(setActiveDialogAction.GameObject, setActiveDialogAction.Active));
                    return false;
                }
                case StartAnimationDialogAction startAnimationDialogAction: {
                    moveResult.AddAfterLast(new StartAnimationFxProcess(startAnimationDialogAction.GameObject, startAnimationDialogAction.Trigger));
                    return false;
                }
                case PauseDialogAction pauseDialogAction: {
                    // Clearing the scene before waiting means the next phrase takes the full show
                    // path.
                    HideLast(moveResult);
                    moveResult.AddAfterLast(new TimeoutFxProcess(pauseDialogAction.Seconds, FxProcess.GroupType.LevelMenu));
                    return false;
                }
                case PlaySoundDialogAction playSoundDialogAction: {
                    AudioClip audioClip = StateMachineAbm.Load<AudioClip>(AssetBundleManager.AssetType.Dialog, playSoundDialogAction.File);
                    AudioClipList.Add(audioClip);
                    moveResult.AddAfterLast(new PlaySoundFxProcess(audioClip));
                    return false;
                }
                case PlayMusicDialogAction playMusicDialogAction: {
                    AudioClip audioClip = StateMachineAbm.Load<AudioClip>(AssetBundleManager.AssetType.Dialog, playMusicDialogAction.File);
                    moveResult.AddAfterLast(new DialogPlayMusicClipFxProcess(audioClip));
                    return false;
                }
                case SetMusicVolumeDialogAction setMusicVolumeDialogAction: {
                    // The value is relative to the start volume: 0.5 × 0.8 gives 0.4. Repeated
                    // actions don't compound, since each multiplies StartMusicVolume.
                    float volume = setMusicVolumeDialogAction.Volume * StartMusicVolume;
                    moveResult.AddAfterLast(new SetMusicVolumeFxProcess(volume));
                    return false;
                }
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// New speaker: Scroll shows the scroll with its text. Center shows the centered character
        /// and other directions the side character, each followed by a balloon. HideLast must
        /// mirror these tests.
        /// </summary>
        private void Show(MoveResult moveResult, PhraseDialogAction phraseDialogAction) {
            if (phraseDialogAction.Pers == DialogPersType.Scroll) {
                moveResult.AddAfterLast(new DialogShowScrollFxProcess(phraseDialogAction.TranslateText));
                LastPhraseDialogAction = phraseDialogAction;
            }
            else {
                if (phraseDialogAction.Direction == DialogDirectionType.Center) {
                    moveResult.AddAfterLast(new DialogShowPersCenterFxProcess(phraseDialogAction.Pers));
                    moveResult.AddAfterLast(new DialogShowCloudFxProcess(phraseDialogAction.Direction, phraseDialogAction.TranslateText));
                    LastPhraseDialogAction = phraseDialogAction;
                }
                else {
                    moveResult.AddAfterLast(new DialogShowPersFxProcess(phraseDialogAction.Pers, phraseDialogAction.Direction));
                    moveResult.AddAfterLast(new DialogShowCloudFxProcess(phraseDialogAction.Direction, phraseDialogAction.TranslateText));
                    LastPhraseDialogAction = phraseDialogAction;
                }
            }
        }

        /// <summary>
        /// Queues nothing when no phrase is shown. The reset to null makes a following phrase from
        /// the same speaker take the full show path.
        /// </summary>
        private void HideLast(MoveResult moveResult) {
            if(LastPhraseDialogAction != null) {
                if (LastPhraseDialogAction.Pers == DialogPersType.Scroll) {
                    moveResult.AddAfterLast(new DialogHideScrollFxProcess());
                } else if (LastPhraseDialogAction.Direction == DialogDirectionType.Center) {
                    moveResult.AddAfterLast(new DialogHidePersCenterAndBaloonFxProcess());
                } else {
                    moveResult.AddAfterLast(new DialogHidePersAndBaloonFxProcess());
                }
            }
            LastPhraseDialogAction = null;
        }

        /// <summary>
        /// True once StartDialog has set a table; nothing in this class clears it.
        /// </summary>
        public bool IsStarted() {
            return CurrentDialog != null;
        }
    }
}
