/*
 * A tile's GameObject and current transform values; PuzzleTileSelection reads the position and
 * rotation to follow the tile.
 */
using UnityEngine;

namespace PuzzleStateLib
{
    internal interface IPuzzleTileRender
    {
        GameObject GameObject { get; }
        Vector3 CurrentPosition { get; }
        Quaternion CurrentRotation { get; }
        Vector3 CurrentScale { get; }
    }
}
