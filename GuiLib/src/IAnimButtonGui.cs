namespace GuiLib
{
    /// <summary>
    /// A button driven by an Animator.
    /// </summary>
    public interface IAnimButtonGui : IButtonGui
    {
    }
}
