/*
 * Holds a clip loaded by DialogController for a PlayMusicDialogAction, to be played as music by
 * its render.
 */
using StateMachineDataLib;
using UnityEngine;

namespace LevelMenuStateLib {
    public class DialogPlayMusicClipFxProcess : FxProcess {
        public readonly AudioClip AudioClip;

        public DialogPlayMusicClipFxProcess(AudioClip audioClip) : base(GroupType.LevelMenu) {
            AudioClip = audioClip;
        }
    }
}
