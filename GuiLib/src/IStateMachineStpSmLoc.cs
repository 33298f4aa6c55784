namespace GuiLib
{
    /// <summary>
    /// Tooltips, sound and localization together, as the panels need them.
    /// </summary>
    public interface IStateMachineStpSmLoc : IStateMachineStp, IStateMachineSm, IStateMachineLoc
    {
    }
}
