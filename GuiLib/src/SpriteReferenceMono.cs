/*
 * Unity component holding a serialized list of sprites, which code looks up by index or by name.
 * Index lookup depends on the list order. Name lookup skips null entries and returns the first
 * sprite whose name matches exactly; one variant throws when none matches and the other returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UtilsLib;

namespace GuiLib
{
    public class SpriteReferenceMono : MonoBehaviour
    {
        public List<Sprite> SpriteList;

        public Sprite GetSprite(int index)
        {
            // The List indexer throws ArgumentOutOfRangeException for an index outside the list.
            return SpriteList[index];
        }

        public Sprite GetSprite(string spriteName)
        {
            Sprite result = GetSpriteIfExist(spriteName);
            if (result == null)
            {
                throw new Exception(string.Format("There is no sprite with name {0}", spriteName.Envelope()));
            }
            return result;
        }

        public Sprite GetSpriteIfExist(string spriteName)
        {
            return SpriteList.FirstOrDefault(s => s != null && s.name == spriteName);
        }
    }
}
