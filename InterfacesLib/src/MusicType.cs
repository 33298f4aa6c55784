namespace InterfacesLib
{
    /// <summary>
    /// Music groups; None and Null both mean no music.
    /// </summary>
    public enum MusicType
    {
        None,
        Null = None,
        BonusIsOpening,
        GameComplete,
        Gameplay,
        InApplication,
        LevelComplete,
        Main,
        Menu,
        MosaicGameWin,
        Puzzle,
        Victory,
    }
}
