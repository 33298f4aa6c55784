/*
 * Holds a public list of sprites and finds one by exact name. GetSpriteIfExist returns null when
 * no sprite matches, while GetSprite throws an exception naming the missing sprite. Null list
 * entries are skipped, and with duplicate names the first in list order wins.
 */
using System.Collections.Generic;
using System.Linq;
using CategoryTheoryLib;
using DataBaseLib;
using UtilsLib;
using UnityEngine;

namespace StateMachineDataLib
{
    public class SpriteReferenceMono : MonoBehaviour
    {
        public List<Sprite> SpriteList;

        public Sprite GetSprite(string spriteName)
        {
            var sprite = GetSpriteIfExist(spriteName);
            if (sprite == null)
            {
                throw new System.Exception($"There is no sprite with name {Helper.Envelope(spriteName)}");
            }

            return sprite;
        }

        public Sprite GetSpriteIfExist(string spriteName)
        {
            return SpriteList.FirstOrDefault(s => s != null && s.name == spriteName);
        }

        public Sprite GetSmallCrystalSpriteName(Index1<PaletteSlot> index1)
        {
            // The name is "small_color_crystal_" followed by the slot value formatted by
            // Helper.Digit2.
            return GetSprite("small_color_crystal_" + Helper.Digit2(index1.Value));
        }

        public Sprite GetDigitSpriteName(int count)
        {
            return GetSprite("small_digits_" + Helper.Digit2(count));
        }
    }
}
