/*
 * Unity component holding an inspector-set color list, read by position through GetColor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MainMenuStateLib
{
    public class ColorListMono : MonoBehaviour
    {
        public List<Color> ColorList;

        public Color GetColor(int index)
        {
            return ColorList[index];
        }
    }
}
