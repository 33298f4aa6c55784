namespace InterfacesLib
{
    /// <summary>
    /// Music groups. None and Null both mean no music; a name the code plays under another name
    /// for a group the SoundManager registers is that group's alias.
    /// </summary>
    public enum MusicType
    {
        None,
        Null = None,
        BonusIsOpening,
        Gameplay,
        Menu,
        MosaicGameWin,
        Main = Menu,
        InApplication = Gameplay,
        Puzzle = Gameplay,
        Victory = MosaicGameWin,
        LevelComplete = MosaicGameWin,
        GameComplete = BonusIsOpening,
    }
}
