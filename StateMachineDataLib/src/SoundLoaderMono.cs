/*
 * Unity component whose public fields are assigned AudioClips, as single clips or as lists, for
 * music, menus, ships, explosions, in-game interface, abilities and engines. It can pick a random
 * clip from a list, but it gives no lookup by SoundType: GetAudioClip throws for every type.
 */
using System;
using System.Collections.Generic;
using InterfacesLib;
using UtilsLib;
using UnityEngine;

namespace StateMachineDataLib
{
    public class SoundLoaderMono : MonoBehaviour
    {
        public AudioClip MusicTrack1;

        /// <summary>
        /// Fields declared as lists hold variants of one sound, so GetRandom can pick among them.
        /// </summary>
        public List<AudioClip> SfxShipImpact;
        public AudioClip SfxMenuNeutralLatch;
        public AudioClip SfxMenuHover;
        public AudioClip SfxMenuPositive;
        public AudioClip SfxMenuNegative;
        public AudioClip SfxShipFlyby;
        public AudioClip ShipHullBurning;
        public List<AudioClip> Sfx1secExplosion;
        public List<AudioClip> Sfx3secExplosion;
        public List<AudioClip> Sfx7secExplosion;
        public AudioClip SfxIngameGuiMarkerOn;
        public AudioClip SfxIngameGuiMarkerOff;
        public AudioClip SfxIngameGuiBeeper;
        public AudioClip SfxIngameGuiAbilityRecover;
        public AudioClip SfxIngameGuiAbilityNoWay;

        public AudioClip SfxIngameGuiMenuOpen;
        public AudioClip SfxAbilityMatterTransformerActivation;
        public AudioClip SfxAbilityMatterTransformerDeactivation;
        public AudioClip SfxAbilityMatterTransformerImpact;
        public AudioClip SfxAbilityMatterTransformerLoop;
        public AudioClip SfxAbilityDamageReflectionActivation;
        public AudioClip SfxAbilityDamageReflectionDeactivation;
        public AudioClip SfxAbilityDamageReflectionImpact;
        public AudioClip SfxAbilityDamageReflectionLoop;
        public AudioClip SfxAbilityEmiImpact;
        public AudioClip SfxAbilityEmiLoop;
        public AudioClip SfxAbilityEmiShipRecover;
        public AudioClip SfxAbilityBlink;

        public AudioClip SfxEngine1;
        public AudioClip SfxEngine2;
        public AudioClip SfxEngine3;

        /// <summary>
        /// One generator per component, so repeated picks draw from the same sequence instead of
        /// creating a new generator on each call.
        /// </summary>
        private System.Random Random = new System.Random();

        public AudioClip GetAudioClip(SoundType type)
        {
            throw new NotActualException();
        }

        /// <summary>
        /// Next(Count) gives an index from 0 to Count - 1; with Count 3 the result is index 0, 1 or
        /// 2. An empty list makes Next return 0, and list[0] then throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public AudioClip GetRandom(List<AudioClip> list)
        {
            int index = Random.Next(list.Count);
            return list[index];
        }
    }
}
