/*
 * Animates a picked bonus token: it appears at the start position, flies along a curved path to
 * the end position and leaves a trail flash. OnStartProcess creates the token under the grid
 * transform and starts the show stage. OnUpdateProcess chains three SimpleAnimator stages (show,
 * fly and trail wait), each started when the one before it finishes. OnDestroyProcess destroys the
 * token and the trail flash.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace MosaicStateLib
{
    public class PickBonusFxProcessRender : FxProcessRender
    {
        private readonly PickBonusFxProcess PickBonusStateFxProcess;
        private readonly Transform GridGameObjectTransform;
        private readonly Vector3 StartPosition;
        private readonly Vector3 EndPosition;
        private BonusFxObject FxObject;
        private TrailFlashFxObject TrailFlashFxObject;

        private readonly SimpleAnimator ShowAnimator = new SimpleAnimator(0.5f);
        private readonly SimpleAnimator FlyAnimator = new SimpleAnimator(1f);
        private readonly SimpleAnimator WaitTrailAnimator = new SimpleAnimator(1);

        public PickBonusFxProcessRender(Transform gridGameObjectTransform, Vector3 startPosition, Vector3 endPosition, PickBonusFxProcess stateFxProcess)
            : base(stateFxProcess)
        {
            GridGameObjectTransform = gridGameObjectTransform;
            PickBonusStateFxProcess = stateFxProcess;
            StartPosition = startPosition;
            EndPosition = endPosition;
            // Vector3 is a struct, so only these stored copies move to depth -4.3, and with equal
            // z at both ends the interpolation below never changes z.
            StartPosition.z = -4.3f;
            EndPosition.z = -4.3f;
        }

        public override void OnStartProcess()
        {
            FxObject = new BonusFxObject(PickBonusStateFxProcess.BonusType);
            FxObject.Transform.SetParent(GridGameObjectTransform.transform);
            FxObject.Transform.localPosition = StartPosition;

            ShowAnimator.Start();
        }

        public override void OnUpdateProcess(float elapse)
        {
            ShowAnimator.OnUpdate(elapse);
            FlyAnimator.OnUpdate(elapse);
            WaitTrailAnimator.OnUpdate(elapse);
            TrailFlashFxObject?.OnUpdate(elapse);

            if (ShowAnimator.Finished)
                FlyAnimator.Start();

            if (ShowAnimator.InProgress)
                FxObject.MainSpriteRenderer.color = RenderHelper.WhiteColor(ShowAnimator.Progress);

            if (FlyAnimator.InProgress)
            {
                // The position is the straight-line interpolation, plus an upward offset of twice
                // Helper.Impulse of the progress, plus a spiral offset that depends on the picked
                // cell.
                var p = RenderHelper.Interpolate(FlyAnimator.Progress, StartPosition, EndPosition) +
                        new Vector3(0, Helper.Impulse(FlyAnimator.Progress) * 2, 0) +
                        MosaicCellRender.Spiral(FlyAnimator.Progress, 1f, PickBonusStateFxProcess.CellCoord);
                FxObject.Transform.localPosition = p;
            }

            if (FlyAnimator.Finished)
            {
                // The flash goes under the trail object's parent, shifted -0.1 on z; the token is
                // only hidden here and is destroyed later in OnDestroyProcess.
                TrailFlashFxObject = MosaicF3DHelper.CreateTrailFlash(FxObject.TrailGameObject.transform.parent, FxObject.TrailGameObject.transform.localPosition + new Vector3(0, 0, -0.1f));
                FxObject.MainGameObject.SetActive(false);
                WaitTrailAnimator.Start();

                // Finish is kept apart from SetNeedDestroy below, so the render keeps updating the
                // trail flash until WaitTrailAnimator finishes.
                Finish();
            }

            if (WaitTrailAnimator.Finished)
                SetNeedDestroy();
        }

        public override void OnDestroyProcess()
        {
            FxObject.Destroy();
            TrailFlashFxObject.Destroy();
        }
    }
}
