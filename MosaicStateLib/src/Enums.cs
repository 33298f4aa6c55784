/*
 * Small enums used by the mosaic state code: click actions and modes, zen line results, position
 * shift kinds, row or column lines, move outcomes and explosion kinds.
 */
namespace MosaicStateLib
{
    public enum ClickAction
    {
        SetColor,
        SetDot,
        SetEmpty,
    }

    public enum ClickMode
    {
        SetColor,
        SetDot,
    }
    public enum ZenResult
    {
        None,
        Completed,
        Error,
    }
    public enum PositionModificatorType
    {
        Wave,
        Impact,
    }

    public enum LineType
    {
        Row,
        Column,
    }
    public enum MoveResultType
    {
        Unable, // Move impossible.
        Ok, // Good move.
        Mistake, // Mistake.
    }
    public enum ExplosionType
    {
        /// <summary>
        /// Values start at 1, so a zero ExplosionType matches no named member.
        /// </summary>
        Explosion1 = 1,
        PuzzleWaveRed = 2,
        PuzzleWaveRed2 = 3,
        Sparcle = 4,
    }
}
