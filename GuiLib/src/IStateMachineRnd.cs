/*
 * Contract for a random float source parameterized by a maximum.
 */
namespace GuiLib
{
    public interface IStateMachineRnd
    {
        float GetRandom(float max);
    }
}
