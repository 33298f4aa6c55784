/*
 * Editor game state that finds the editor and palette panels, builds an EditorLevelController over
 * them and hands every update and GUI tick to that controller. The two constructors differ only in
 * whether a LevelPair is passed to the controller. Both register the controller as the listener of
 * both panels once it exists, so panel clicks reach it.
 */
using StateMachineDataLib;
namespace EditorStateLib
{
    public class EditorState : State
    {
        readonly EditorPanelGui EditorPanelGui;
        readonly PalettePanelGui PalettePanelGui;
        readonly EditorLevelController EditorLevelController;

        public EditorState(
            StateMachineData stateMachineData,
            IStateMachine stateMachine) :
            base(stateMachineData, stateMachine)
        {
            this.EditorPanelGui = EditorPanelGui.Find(
                stateMachineData.ResourceReferenceManager,
                stateMachine);
            this.PalettePanelGui = PalettePanelGui.Find(
                stateMachineData.PaletteData,
                stateMachine);
            // The same stateMachine object fills two of the controller's parameters.
            this.EditorLevelController = new(
                this.EditorPanelGui,
                this.PalettePanelGui,
                stateMachine,
                this.StateMachineData,
                stateMachine);
            // Listeners are set after the controller is built because the controller itself is the
            // listener; until then the panel buttons have no click actions.
            this.EditorPanelGui.SetListener(this.EditorLevelController);
            this.PalettePanelGui.SetListener(this.EditorLevelController);
        }

        public EditorState(
            LevelPair levelPair,
            StateMachineData stateMachineData,
            IStateMachine stateMachine) :
            base(stateMachineData, stateMachine)
        {
            this.EditorPanelGui = EditorPanelGui.Find(
                stateMachineData.ResourceReferenceManager,
                stateMachine);
            this.PalettePanelGui = PalettePanelGui.Find(
                stateMachineData.PaletteData,
                stateMachine);
            // Same wiring as the other constructor, with levelPair also handed to the controller.
            this.EditorLevelController = new(
                levelPair,
                this.EditorPanelGui,
                this.PalettePanelGui,
                stateMachine,
                this.StateMachineData,
                stateMachine);
            this.EditorPanelGui.SetListener(this.EditorLevelController);
            this.PalettePanelGui.SetListener(this.EditorLevelController);
        }

        public override void OnUpdate(float elapse)
        {
            this.EditorLevelController.OnUpdate(elapse);
        }

        public override void OnGui()
        {
            this.EditorLevelController.OnGui();
        }
    }
}
