/*
 * Base for level menu effect renderers. It passes the effect process on to FxProcessRender and
 * keeps the menu's effects controller for subclasses to use.
 */
using InterfacesLib;
using StateMachineDataLib;

namespace LevelMenuStateLib
{
    public abstract class LevelMenuFxProcessRender: FxProcessRender
    {
        #region Fileds
        protected readonly ILevelMenuFxController LevelMenuFxController;
        #endregion

        #region Create
        protected LevelMenuFxProcessRender(ILevelMenuFxController levelMenuFxController, FxProcess stateFxProcess)
            : base(stateFxProcess)
        {
            LevelMenuFxController = levelMenuFxController;

        }

        #endregion
    }
}
