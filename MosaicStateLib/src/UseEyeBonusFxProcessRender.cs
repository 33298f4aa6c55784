/*
 * Animates the eye bonus icon flying onto the grid. OnStartProcess creates the icon at the start
 * position at scale 3 and starts a 0.5 timer; once it finishes, a 1 long flight moves position and
 * scale toward the end point while adding a vertical hop and a spiral offset based on the
 * process's cell. When the flight finishes, a trail flash is spawned, the main icon hidden, its
 * trail detached and the process marked finished; when a further 1 long wait ends the render asks
 * to be destroyed, and OnDestroyProcess removes the icon and the flash.
 */
using System;
using DataBaseLib;
using GuiLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace MosaicStateLib
{
    public class UseEyeBonusFxProcessRender : FxProcessRender
    {
        readonly SimpleAnimator TimeoutAnimator = new SimpleAnimator(0.5f);
        const float StartScale = 3;
        const float EndScale = 1.5f;
        const float FxPosZ = -4.3f;
        readonly SimpleAnimator FlyAnimator = new SimpleAnimator(1);
        readonly SimpleAnimator WaitTrailAnimator = new SimpleAnimator(1);
        readonly UseEyeBonusFxProcess UseEyeBonusStateFxProcess;
        readonly Vector3 StartPosition;
        readonly Vector3 EndPosition;
        readonly Transform GridGameObjectTransform;
        /// <summary>
        /// Created in OnStartProcess; OnUpdateProcess reads it without a null check, so start must
        /// run before update.
        /// </summary>
        BonusFxObject FxObject;
        TrailFlashFxObject TrailFlashFxObject;

        public UseEyeBonusFxProcessRender(Transform gridGameObjectTransform, Vector3 startPosition, Vector3 endPosition, UseEyeBonusFxProcess stateFxProcess)
            : base(stateFxProcess)
        {
            GridGameObjectTransform = gridGameObjectTransform;
            UseEyeBonusStateFxProcess = stateFxProcess;
            StartPosition = startPosition;
            EndPosition = endPosition;
            // Both points are forced onto the same depth, -4.3, whatever z was passed in.
            StartPosition.z = FxPosZ;
            EndPosition.z = FxPosZ;
        }

        public override void OnStartProcess()
        {
            FxObject = new BonusFxObject(BonusType.Eye);
            FxObject.Transform.SetParent(GridGameObjectTransform.transform);
            FxObject.Transform.localScale = RenderHelper.FloatToScale(StartScale);
            FxObject.Transform.localRotation = Quaternion.identity;
            FxObject.Transform.localPosition = StartPosition;
            TimeoutAnimator.Start();
        }

        public override void OnUpdateProcess(float elapse)
        {
            TimeoutAnimator.OnUpdate(elapse);
            FlyAnimator.OnUpdate(elapse);
            WaitTrailAnimator.OnUpdate(elapse);
            if (TrailFlashFxObject != null)
            {
                TrailFlashFxObject.OnUpdate(elapse);
            }

            if (TimeoutAnimator.Finished)
            {
                FlyAnimator.Start();
            }

            if (FlyAnimator.InProgress)
            {
                // Scale moves from 3 toward 1.5 as flight progress goes from 0 to 1.
                float scale = Helper.Interpolate(FlyAnimator.Progress, StartScale, EndScale);
                // Position is the start-to-end interpolation plus a vertical lift of twice
                // Helper.Impulse of the progress, plus the MosaicCellRender.Spiral offset for this
                // process's cell.
                Vector3 localPosition = RenderHelper.Interpolate(FlyAnimator.Progress, StartPosition, EndPosition) +
                                        new Vector3(0, 2 * Helper.Impulse(FlyAnimator.Progress), 0) +
                                        MosaicCellRender.Spiral(FlyAnimator.Progress, 1, UseEyeBonusStateFxProcess.CellCoord);
                FxObject.Transform.localPosition = localPosition;
                FxObject.Transform.localScale = RenderHelper.FloatToScale(scale);
            }

            if (FlyAnimator.Finished)
            {
                // The flash goes under the trail's parent at the trail's local position moved by
                // -0.1 on z, and is created before the trail is detached.
                TrailFlashFxObject = MosaicF3DHelper.CreateTrailFlash(FxObject.TrailGameObject.transform.parent, FxObject.TrailGameObject.transform.localPosition + new Vector3(0, 0, -.1f));
                FxObject.MainGameObject.SetActive(false);
                // With Unity's default SetParent behaviour the trail keeps its world position at
                // the scene root, so it stays visible after the icon's main object is hidden.
                FxObject.TrailGameObject.transform.SetParent(null);
                WaitTrailAnimator.Start();
                // Finish marks the process done at landing, while the render itself stays alive
                // until WaitTrailAnimator ends and SetNeedDestroy is called.
                Finish();
            }

            if (WaitTrailAnimator.Finished)
            {
                SetNeedDestroy();
            }
        }

        public override void OnDestroyProcess()
        {
            FxObject.Destroy();
            TrailFlashFxObject.Destroy();
        }
    }
}
