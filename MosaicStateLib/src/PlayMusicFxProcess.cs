/*
 * Carries the MusicType to play, queued in the Sync group; it has no behaviour of its own, and its
 * render acts on it.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace MosaicStateLib
{
    public class PlayMusicFxProcess : FxProcess
    {
        public readonly MusicType MusicType;

        public PlayMusicFxProcess(MusicType musicType)
            : base(GroupType.Sync)
        {
            MusicType = musicType;
        }
    }
}
