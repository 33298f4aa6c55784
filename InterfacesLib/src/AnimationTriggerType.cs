namespace InterfacesLib
{
    /// <summary>
    /// Animator triggers of the animated panels and buttons.
    /// </summary>
    public enum AnimationTriggerType
    {
        Click,
        Disabled,
        FirstTime,
        Hide,
        Highlighted,
        IdleJimJim,
        ImSelected,
        Normal,
        Over,
        Show,
        ShowInstantly,
    }
}
