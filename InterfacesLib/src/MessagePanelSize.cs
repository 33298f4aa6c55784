namespace InterfacesLib
{
    /// <summary>
    /// Sizes of the message panel.
    /// </summary>
    public enum MessagePanelSize
    {
        Normal,
        Small,
        Bigger,
        Full32,
    }
}
