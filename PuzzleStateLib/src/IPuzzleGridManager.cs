/*
 * A grid object that is updated each frame and exposes its center GameObject.
 */
using UnityEngine;

namespace PuzzleStateLib
{
    internal interface IPuzzleGridManager
    {
        void OnUpdate(float a);
        GameObject GetCenterGameObject();
    }
}
