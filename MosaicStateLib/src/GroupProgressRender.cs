/*
 * Holds the data for one group of a line's clue and renders that group as a digit sprite beside
 * its line. GroupProgress carries the fixed group description plus mutable state (GroupCount,
 * Completed) that the game fills in. The render reads GroupCount once, in its constructor, to fix
 * its show and hide positions, and reads Completed in Refresh. Each OnUpdate advances two fades,
 * blends the digit colour, slides the object between the hide and show positions, and switches
 * objects off when they are fully hidden.
 */
using UnityEngine;
using StateMachineDataLib;
using GuiLib;
using UtilsLib;

namespace MosaicStateLib
{
    public class GroupProgress
    {
        public readonly int Count;
        public readonly int TruePosition;
        public readonly LineType LineType;
        public readonly int LineIndex;
        public readonly int GroupIndex;

        /// <summary>
        /// GridHelper.GetGroupProgressShowPosition reads this when a render is built, so it must be
        /// set before the render is constructed; later changes do not move an existing render.
        /// </summary>
        public int GroupCount;
        public bool Completed;
        public int MinPosition;
        public int MaxPosition;

        public GroupProgress(int count, int truePosition, LineType lineType, int lineIndex, int groupIndex)
        {
            Count = count;
            TruePosition = truePosition;
            LineType = lineType;
            LineIndex = lineIndex;
            GroupIndex = groupIndex;
        }
    }
    public class GroupProgressRender : IRender
    {
        const float ColorFactor = 0.6f;
        public readonly MosaicEyeController MosaicEyeController;
        public readonly GroupProgress GroupProgress;

        readonly Transform GridGameObjectTransform;
        readonly MoveableBool Visible = new MoveableBool(false);
        readonly MoveableBool MarkVisible = new MoveableBool(false);

        readonly GameObject GameObject;

        readonly GameObject GroupCompletedMark;
        readonly SpriteRenderer MarkSpriteRenderer;

        readonly SpriteReferenceMono SpriteReferenceMono;
        readonly SpriteRenderer DigitSpriteRenderer;

        readonly Vector3 ShowPosition;
        readonly Vector3 HidePosition;

        VersionColor VersionColor = new VersionColor();
        Color Color = new Color(1, 1, 1, 1);

        public GroupProgressRender(MosaicEyeController mosaicEyeController, GroupProgress groupProgress, Transform gridGameObjectTransform, Color color)
        {
            Color = color;
            MosaicEyeController = mosaicEyeController;
            GroupProgress = groupProgress;
            GridGameObjectTransform = gridGameObjectTransform;

            GameObject = RenderHelper.CreateGameObject("Gameplay/GroupProgressRender");
            GameObject.transform.SetParent(gridGameObjectTransform);

            // Layer 1 matches GridHelper.LayerGroupProgress.
            ShowPosition = GridHelper.GetGroupProgressShowPosition(groupProgress, 1f);
            HidePosition = GridHelper.GetGroupProgressHidePosition(groupProgress, 1f);
            GameObject.transform.localPosition = ShowPosition;
            GameObject.transform.localScale = RenderHelper.FloatToScale(1);

            SpriteReferenceMono = GameObject.GetComponentRelyable<SpriteReferenceMono>();

            GroupCompletedMark = GameObject.GetChild(nameof(GroupCompletedMark));
            MarkSpriteRenderer = GroupCompletedMark.GetComponent<SpriteRenderer>();

            DigitSpriteRenderer = GameObject.GetComponent<SpriteRenderer>();
            // The digit sprite is chosen once from Count and is not updated afterwards.
            DigitSpriteRenderer.sprite = GameplayHelper.GetDigitSpriteName(SpriteReferenceMono, GroupProgress.Count);
            GroupCompletedMark.SetActive(false);

            Visible.SetSpeed(GridHelper.SwitchColorSpeed);
            MarkVisible.SetSpeed(GridHelper.SwitchColorSpeed);
        }
        public bool Destroyed { get; private set; }
        public void SetVisible(bool visible)
        {
            Visible.Set(visible);
        }
        public void OnUpdate(float elapse)
        {
            Visible.OnUpdate(elapse);
            MarkVisible.OnUpdate(elapse);

            // BorderAlpha scales both the digit and mark alphas, so the shared controller value
            // can fade them together.
            float finalAlpha = Visible.ValueFloat * MosaicEyeController.BorderAlpha;
            Color realLineColor = MosaicEyeController.Monochrome ? MosaicEyeController.LineColorVersion.CurrentValue : Color;

            // Taking the first argument as the blend factor, as the position Interpolate below
            // does, each channel becomes 1 + 0.6 * (c - 1): a channel of 0 becomes 0.4 and a
            // channel of 1 stays 1, giving a lighter version of the line colour.
            Color renderColor = new Color(
                Helper.Interpolate(ColorFactor, 1, realLineColor.r),
                Helper.Interpolate(ColorFactor, 1, realLineColor.g),
                Helper.Interpolate(ColorFactor, 1, realLineColor.b),
                finalAlpha);
            // While MarkVisible reports true, the digit turns flat grey at the same alpha.
            if (MarkVisible.ValueBool)
                renderColor = new Color(0.5f, 0.5f, 0.5f, finalAlpha);

            VersionColor.Set(renderColor);
            // The renderer colour is written only when VersionColor reports a change, not on every
            // frame.
            if (VersionColor.Changed)
            {
                DigitSpriteRenderer.color = renderColor;
            }
            // At Visible 0 the object sits at the hide position and at 1 at the show position, so
            // fading in also slides it outwards.
            GameObject.transform.localPosition = RenderHelper.Interpolate(Visible.ValueFloat, HidePosition, ShowPosition);
            MarkSpriteRenderer.color = RenderHelper.WhiteColor(Visible.ValueFloat * MarkVisible.ValueFloat * MosaicEyeController.BorderAlpha);

            // Both objects are deactivated once their fade reaches zero, so a hidden render draws
            // nothing.
            GameObject.SetActive(Visible.NoZero());
            GroupCompletedMark.SetActive(Visible.NoZero() && MarkVisible.NoZero());
        }
        public void Refresh()
        {
            // Must be called after Completed changes, because OnUpdate does not read Completed.
            if (GroupProgress.Completed)
                MarkVisible.Set(true);
            else
                MarkVisible.Set(false);
        }
        public void Destroy()
        {
            // The Destroyed guard makes repeated calls destroy the object only once.
            if (!Destroyed)
            {
                RenderHelper.DestroyGameObject(GameObject);
                Destroyed = true;
            }
        }
        public IFxObject CreateWaveExplosion()
        {
            // The explosion is placed at the show position even if the digit is hidden or still
            // sliding.
            return MosaicF3DHelper.CreateExplosion(ExplosionType.PuzzleWaveRed, ShowPosition, GridGameObjectTransform);
        }
    }
}
