/*
 * Plays a StartAnimationFxProcess. When the process starts, it finds the scene object by its
 * stored path, gets that object's Animator and sets the named trigger. It then calls
 * SetNeedDestroy at once, so the per-frame update and the destroy step have nothing left to do.
 */
using LevelMenuStateLib;
using StateMachineDataLib;
using Vector3 = UnityEngine.Vector3;
using Rect = UnityEngine.Rect;
using UnityEngine;

using GuiLib;


namespace LevelMenuStateLib
{
    public class StartAnimationFxProcessRender : FxProcessRender
    {
        readonly IDialogFxController FxController;
        readonly StartAnimationFxProcess StartAnimationFxProcess;
        public StartAnimationFxProcessRender(
            IDialogFxController fxController, StartAnimationFxProcess fxProcess)
            : base(fxProcess)
        {
            this.FxController = fxController;
            this.StartAnimationFxProcess = fxProcess;
        }
        public override void OnStartProcess()
        {
            GameObject gameobject = RenderHelper.FindByPath(StartAnimationFxProcess.GameObject);
            Animator animator = AnimatorHelper.GetAnimator(gameobject);
            animator.SetTrigger(StartAnimationFxProcess.Trigger);
            // Ends the process straight after the trigger is set; the animation itself then runs
            // on the Animator and is not driven from OnUpdateProcess.
            SetNeedDestroy();
        }

        public override void OnUpdateProcess(float elapse)
        {

        }

        public override void OnDestroyProcess()
        {
        }
    }
}
