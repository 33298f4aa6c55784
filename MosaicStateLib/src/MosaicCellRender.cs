/*
 * Renders one mosaic grid cell as four prefab instances under the grid transform: an empty tile, a
 * colour crystal, a dot and a mistake mark, each at its own depth. A private state set by
 * SetEmpty, SetColor, SetDot or SetDotMistake decides which of the last three is active, and the
 * theme picks bright or dark children. OnUpdate runs per frame: it advances the animators, fades
 * sprites using the cell's Visible value and the shared MosaicEyeController, slides in the empty
 * tile, scales content and counts down trail removal.
 */
using System;
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace MosaicStateLib
{
    public class MosaicCellRender : IRender
    {
        private readonly IStateMachineSm SoundManager;
        private readonly ResourceReferenceManager ResourceReferenceManager;
        /// <summary>
        /// Shared source of the Visible fade factor and of the CrystalIndex and DotIndex used to
        /// pick sprites.
        /// </summary>
        private readonly MosaicEyeController MosaicEyeController;
        private readonly GameObject CellEmptyGameObject;
        private readonly GameObject CellEmptyBright;
        private readonly GameObject CellEmptyDark;
        private readonly GameObject CellColorGameObject;
        private readonly GameObject CellColorSpecularGameObject;
        private readonly GameObject CellColorShadowGameObject;
        private readonly SpriteRenderer CellColorSpecularSpriteRenderer;
        private readonly GameObject CellDotGameObject;
        private readonly GameObject CellDotBright;
        private readonly GameObject CellDotDark;

        private readonly GameObject CellMistakeGameObject;
        private readonly GameObject CellMistakeBright;
        private readonly GameObject CellMistakeDark;

        private readonly GameObject CellZenDotBright;
        private readonly GameObject CellZenDotDark;
        /// <summary>
        /// Grid coordinate of this cell, fixed at construction; every position and the Spiral
        /// pattern derive from it.
        /// </summary>
        public readonly Index2<LevelGrid> CellCoord;
        /// <summary>
        /// Base local positions are computed once in the constructor; OnUpdate adds the frame's
        /// shift to them instead of recomputing.
        /// </summary>
        private readonly Vector3 CurrentPositionEmpty;
        private readonly Vector3 CurrentPositionColor;
        private readonly Vector3 CurrentPositionDot;
        private readonly Vector3 CurrentPositionMistake;
        private readonly SpriteRenderer CellEmptySpriteRendererBright;
        private readonly SpriteRenderer CellEmptySpriteRendererDark;

        private readonly SpriteRenderer CellDotSpriteRendererBright;
        private readonly SpriteRenderer CellDotSpriteRendererDark;
        private readonly SpriteRenderer CellZenDotSpriteRendererBright;
        private readonly SpriteRenderer CellZenDotSpriteRendererDark;

        private readonly SpriteRenderer CellMistakeSpriteRendererBright;
        private readonly SpriteRenderer CellMistakeSpriteRendererDark;

        /// <summary>
        /// Created by CreateTrail under the colour or dot object and detached by DestroyTrail,
        /// which hands it to the countdown in OnUpdate.
        /// </summary>
        public GameObject TrailGameObject;

        public bool Destroyed { get; private set; }

        private bool DarkTheme;

        /// <summary>
        /// Visible starts false and is switched on only by OnUpdate once the show-empty timeout has
        /// finished; its ValueFloat scales the empty tile's alpha.
        /// </summary>
        private readonly MoveableBool Visible = new MoveableBool(false);
        /// <summary>
        /// These VersionFloat01 values let OnUpdate and SetColorSpecularAlpha write sprite colours
        /// only when Changed reports true after Set, instead of every frame.
        /// </summary>
        private VersionFloat01 EmptyVisible = new VersionFloat01();
        private VersionFloat01 DotVisible = new VersionFloat01();
        private VersionFloat01 ColorSpecularAlpha = new VersionFloat01(0);
        /// <summary>
        /// ShowAnimator is built with 0.3 and the other four with 1; in OnUpdate, HideAnimator
        /// takes priority over ShowAnimator.
        /// </summary>
        private readonly SimpleAnimator ShowEmptyTimeoutAnimator = new SimpleAnimator(1);
        private readonly SimpleAnimator ShowEmptyAnimator = new SimpleAnimator(1);
        private readonly SimpleAnimator HideAnimator = new SimpleAnimator(1);
        private readonly SimpleAnimator ShowAnimator = new SimpleAnimator(0.3f);
        private readonly SimpleAnimator GroupCompletionAnimator = new SimpleAnimator(1);

        public MosaicCellRender(ResourceReferenceManager resourceReferenceManager, Index2<LevelGrid> cellCoord,
            MosaicEyeController mosaicEyeController, Transform gridGameObjectTransform, IStateMachineSm soundManager)
        {
            this.SoundManager = soundManager;
            this.ResourceReferenceManager = resourceReferenceManager;
            this.MosaicEyeController = mosaicEyeController;
            this.CellCoord = cellCoord;
            // The empty tile sits at depth 0.05, the dot at 0.5, the mistake at 0.6 and the colour
            // crystal at 1 or more.
            this.CurrentPositionEmpty = GridHelper.ToVector3Local(this.CellCoord, 0.05f);
            this.CellEmptyGameObject = RenderHelper.CreateGameObject("Gameplay/CellEmptyPref");
            this.CellEmptyGameObject.transform.SetParent(gridGameObjectTransform);
            this.CellEmptyGameObject.transform.localPosition = this.CurrentPositionEmpty;
            this.CellEmptyGameObject.transform.localScale = RenderHelper.FloatToScale(1);
            this.CellEmptyBright = RenderHelper.GetChild(this.CellEmptyGameObject, "Bright");
            this.CellEmptyDark = RenderHelper.GetChild(this.CellEmptyGameObject, "Dark");

            this.CurrentPositionDot = GridHelper.ToVector3Local(this.CellCoord, 0.5f);
            // Adding 0.01 per row gives each row's crystal its own depth, so row 0 gets 1.0 and
            // row 3 gets 1.03.
            this.CurrentPositionColor = GridHelper.ToVector3Local(this.CellCoord, 1f + this.CellCoord.Row * 0.01f);
            this.CurrentPositionMistake = GridHelper.ToVector3Local(this.CellCoord, 0.6f);

            this.CellColorGameObject = RenderHelper.CreateGameObject("Gameplay/CellColorPref");
            this.CellColorGameObject.transform.SetParent(gridGameObjectTransform);
            this.CellColorGameObject.transform.localPosition = this.CurrentPositionColor;
            this.CellColorGameObject.transform.localScale = RenderHelper.FloatToScale(1);
            // Only the empty tile starts active; the colour, dot and mistake objects stay hidden
            // until a Set method turns one on.
            this.CellColorGameObject.SetActive(false);
            this.CellColorSpecularGameObject = RenderHelper.GetChild(this.CellColorGameObject, "CellColorSpecular");
            this.CellColorSpecularSpriteRenderer = this.CellColorSpecularGameObject.GetComponent<SpriteRenderer>();
            this.CellColorShadowGameObject = RenderHelper.GetChild(this.CellColorGameObject, "ColorCrystalShadow");

            this.CellDotGameObject = RenderHelper.CreateGameObject("Gameplay/CellDotPref");
            this.CellDotGameObject.transform.SetParent(gridGameObjectTransform.transform);
            this.CellDotGameObject.transform.localPosition = this.CurrentPositionDot;
            this.CellDotGameObject.transform.localScale = RenderHelper.FloatToScale(1);
            this.CellDotGameObject.SetActive(false);
            this.CellDotBright = RenderHelper.GetChild(this.CellDotGameObject, "Bright");
            this.CellDotDark = RenderHelper.GetChild(this.CellDotGameObject, "Dark");
            this.CellZenDotBright = RenderHelper.GetChild(this.CellDotGameObject, "ZenBright");
            this.CellZenDotDark = RenderHelper.GetChild(this.CellDotGameObject, "ZenDark");
            this.CellDotSpriteRendererBright = this.CellDotBright.GetComponent<SpriteRenderer>();
            this.CellDotSpriteRendererDark = this.CellDotDark.GetComponent<SpriteRenderer>();
            this.CellZenDotSpriteRendererBright = this.CellZenDotBright.GetComponent<SpriteRenderer>();
            this.CellZenDotSpriteRendererDark = this.CellZenDotDark.GetComponent<SpriteRenderer>();

            this.CellMistakeGameObject = RenderHelper.CreateGameObject("Gameplay/CellMistakePref");
            this.CellMistakeGameObject.transform.SetParent(gridGameObjectTransform.transform);
            this.CellMistakeGameObject.transform.localPosition = this.CurrentPositionMistake;
            this.CellMistakeGameObject.transform.localScale = RenderHelper.FloatToScale(1);
            this.CellMistakeGameObject.SetActive(false);
            this.CellMistakeBright = RenderHelper.GetChild(this.CellMistakeGameObject, "Bright");
            this.CellMistakeDark = RenderHelper.GetChild(this.CellMistakeGameObject, "Dark");
            this.CellMistakeSpriteRendererBright = this.CellMistakeBright.GetComponent<SpriteRenderer>();
            this.CellMistakeSpriteRendererDark = this.CellMistakeDark.GetComponent<SpriteRenderer>();

            this.CellEmptySpriteRendererBright = this.CellEmptyBright.GetComponent<SpriteRenderer>();
            this.CellEmptySpriteRendererDark = this.CellEmptyDark.GetComponent<SpriteRenderer>();
        }

        /// <summary>
        /// Both empty children get the same sprite for the theme. RefreshDotType decides which of
        /// them is shown, and it also switches the dot and mistake children to the theme.
        /// </summary>
        public void SetTheme(bool darkTheme)
        {
            this.DarkTheme = darkTheme;
            this.RefreshDotType();
            RenderHelper.GetComponentRelyable<SpriteRenderer>(this.CellEmptyBright).sprite =
                this.ResourceReferenceManager.GetCellEmptySpriteName(darkTheme);
            RenderHelper.GetComponentRelyable<SpriteRenderer>(this.CellEmptyDark).sprite =
                this.ResourceReferenceManager.GetCellEmptySpriteName(darkTheme);
        }

        /// <summary>
        /// ShowEmptyShift is stored by ShowEmptyCell for the slide-in; Color is stored by SetColor
        /// and later tints a trail.
        /// </summary>
        private Vector2 ShowEmptyShift;
        private Color Color;
        private StateType State { get; set; }

        public void OnUpdate(float time, float elapse, Vector2 shift)
        {
            // Every animator and Visible advance before anything reads them, so the checks below
            // see this frame's progress.
            this.ShowEmptyTimeoutAnimator.OnUpdate(elapse);
            this.ShowEmptyAnimator.OnUpdate(elapse);
            this.ShowAnimator.OnUpdate(elapse);
            this.HideAnimator.OnUpdate(elapse);
            this.GroupCompletionAnimator.OnUpdate(elapse);
            this.Visible.OnUpdate(elapse);
            // The empty tile fades with both this cell's Visible and the shared eye value, for
            // example 0.5 times 0.8 gives alpha 0.4, while dots and mistakes follow only the
            // shared value.
            this.EmptyVisible.Set(this.Visible.ValueFloat * this.MosaicEyeController.Visible);
            this.DotVisible.Set(this.MosaicEyeController.Visible);
            if (this.EmptyVisible.Changed)
            {
                Color whiteColor = RenderHelper.WhiteColor(this.EmptyVisible.CurrnetValue);
                this.CellEmptySpriteRendererBright.color = whiteColor;
                this.CellEmptySpriteRendererDark.color = whiteColor;
            }

            if (this.DotVisible.Changed)
            {
                Color whiteColor = RenderHelper.WhiteColor(this.DotVisible.CurrnetValue);
                this.CellDotSpriteRendererBright.color = whiteColor;
                this.CellDotSpriteRendererDark.color = whiteColor;
                this.CellZenDotSpriteRendererBright.color = whiteColor;
                this.CellZenDotSpriteRendererDark.color = whiteColor;
                this.CellMistakeSpriteRendererBright.color = whiteColor;
                this.CellMistakeSpriteRendererDark.color = whiteColor;
            }

            Vector3 currentShift = SceneHierarchy.CellCoordShiftToVector3Global(shift);
            // Once the timeout started by ShowEmptyCell reports Finished, the slide-in starts and
            // Visible is switched on.
            if (this.ShowEmptyTimeoutAnimator.Finished)
            {
                this.ShowEmptyAnimator.Start();
                this.Visible.Set(true);
            }

            if (this.ShowEmptyAnimator.InProgress)
            {
                // The offset along ShowEmptyShift is scaled by 0.3 and by Slow of the remaining
                // progress; the frame's global shift is not applied during the slide-in.
                float trueShift = ((1 - this.ShowEmptyAnimator.Progress).Slow()) * 0.3f;
                Vector3 pos = GridHelper.ToVector3Local(this.CellCoord.Row + this.ShowEmptyShift.x * trueShift,
                    this.CellCoord.Column + this.ShowEmptyShift.y * trueShift, 0.05f);
                float scale = Helper.Interpolate(this.ShowEmptyAnimator.Progress, 0.5f, 1.0f);
                this.CellEmptyGameObject.transform.localPosition = pos;
                this.CellEmptyGameObject.transform.localScale = RenderHelper.FloatToScale(scale);
            }
            else
            {
                // This branch only resets position, so the tile keeps the last scale the slide-in
                // wrote.
                this.CellEmptyGameObject.transform.localPosition = this.CurrentPositionEmpty + currentShift;
            }

            if (this.NeedDestroyTrail)
            {
                // DestroyTrail sets the timer to 1. With frames of 0.25 it reaches 0 after four
                // frames and drops below zero on the fifth, when the detached trail is destroyed.
                this.TrailDestroyTimer -= elapse;
                if (this.TrailDestroyTimer < 0 && this.TrailGameObject != null)
                {
                    RenderHelper.DestroyGameObject(this.TrailGameObject);
                }
            }

            // Hide is checked first, so if both animators run the content shrinks; all three
            // content objects get the same scale, whichever one is active.
            if (this.HideAnimator.InProgress)
            {
                float progress = Helper.Interpolate(this.HideAnimator.Progress.Slow(), 1.0f, 0);
                this.CellColorGameObject.transform.localScale = RenderHelper.FloatToScale(progress);
                this.CellDotGameObject.transform.localScale = RenderHelper.FloatToScale(progress);
                this.CellMistakeGameObject.transform.localScale = RenderHelper.FloatToScale(progress);
            }
            else if (this.ShowAnimator.InProgress)
            {
                // A crystal, mistake or ZenDot settles from 1.2 down to 1.0, while a plain Dot
                // grows from 0 to 1.0.
                float progress = Helper.Interpolate(this.ShowAnimator.Progress.Slow(), 1.2f, 1.0f);
                if (this.State == StateType.Dot)
                {
                    progress = Helper.Interpolate(this.ShowAnimator.Progress.Slow(), 0, 1.0f);
                }

                this.CellColorGameObject.transform.localScale = RenderHelper.FloatToScale(progress);
                this.CellDotGameObject.transform.localScale = RenderHelper.FloatToScale(progress);
                this.CellMistakeGameObject.transform.localScale = RenderHelper.FloatToScale(progress);
            }
            else
            {
                // The shift and identity rotation are applied only when neither hide nor show
                // runs; during those animations the objects keep their last position and rotation.
                Quaternion forgeRotation = Quaternion.identity;
                Vector3 forgeShift = currentShift;
                this.CellColorGameObject.transform.localPosition = this.CurrentPositionColor + forgeShift;
                this.CellDotGameObject.transform.localPosition = this.CurrentPositionDot + forgeShift;
                this.CellMistakeGameObject.transform.localPosition = this.CurrentPositionMistake + forgeShift;
                this.CellColorGameObject.transform.localRotation = forgeRotation;
                this.CellDotGameObject.transform.localRotation = forgeRotation;
                this.CellMistakeGameObject.transform.localRotation = forgeRotation;
            }
        }

        /// <summary>
        /// Gives a cell-specific offset. Division is Helper.Mod of row*3 + column*2 + 4 by 9, minus
        /// 4, so row 1, column 2 gives 11 mod 9 = 2 and division -2. The unit vector at angle
        /// progress*division*π is then scaled by Helper.Impulse(progress) and by amplitude. A
        /// division of 0 keeps the direction fixed along x.
        /// </summary>
        public static Vector3 Spiral(float progress, float amplitude, Index2<LevelGrid> cellCoord)
        {
            int division = Helper.Mod((cellCoord.Row * 3 + cellCoord.Column * 2 + 4), 9) - 4;
            return new Vector3(Mathf.Cos(progress * division * Mathf.PI), Mathf.Sin(progress * division * Mathf.PI),
                0) * Helper.Impulse(progress) * amplitude;
        }

        /// <summary>
        /// Destroy can be called more than once, and only the first call does anything. The
        /// empty, colour, dot and mistake objects are destroyed here.
        /// </summary>
        public void Destroy()
        {
            if (this.Destroyed)
            {
                return;
            }

            RenderHelper.DestroyGameObject(this.CellEmptyGameObject);
            RenderHelper.DestroyGameObject(this.CellColorGameObject);
            RenderHelper.DestroyGameObject(this.CellDotGameObject);
            RenderHelper.DestroyGameObject(this.CellMistakeGameObject);
            this.Destroyed = true;
        }

        /// <summary>
        /// Unknown state hides all three content objects but leaves the empty tile as it is; the
        /// shadow child goes with its inactive colour parent.
        /// </summary>
        public void SetEmpty()
        {
            this.State = StateType.Unknown;
            this.CellColorGameObject.SetActive(false);
            this.CellDotGameObject.SetActive(false);
            this.CellMistakeGameObject.SetActive(false);
        }

        public void HideDotIfNeed()
        {
            // Only Dot and DotMistake start the shrink, and a ZenDot stays. The objects remain
            // active, and once the animation ends OnUpdate no longer writes their scale, so they
            // keep the shrunken scale until a show animation rescales them.
            if (this.State == StateType.Dot || this.State == StateType.DotMistake)
            {
                this.HideAnimator.Start();
            }
        }

        public void ShowColorIfNeed(Index1<PaletteSlot> paletteIndex, Color color)
        {
            // Skips a cell that already shows colour; otherwise it shows the colour with animation
            // and no sound.
            if (this.State == StateType.Color)
            {
                return;
            }

            this.SetColor(paletteIndex, true, false, color);
        }

        public void SetColor(Index1<PaletteSlot> paletteSlotIndex1, bool animation, bool playSound, Color color)
        {
            this.Color = color;
            this.State = StateType.Color;
            // Crystal and specular sprites are chosen by the shared CrystalIndex and the palette
            // slot, so a change of CrystalIndex reaches this cell only on its next SetColor.
            this.CellColorGameObject.GetComponent<SpriteRenderer>().sprite =
                this.ResourceReferenceManager.GetCrystalSprite(this.MosaicEyeController.CrystalIndex, paletteSlotIndex1);
            this.CellColorSpecularSpriteRenderer.sprite =
                this.ResourceReferenceManager.GetCrystalSpecularSpriteName(this.MosaicEyeController.CrystalIndex,
                    paletteSlotIndex1);
            if (animation)
            {
                this.ShowAnimator.Start();
            }

            if (playSound)
            {
                this.SoundManager.PlaySound(SoundType.Paint);
            }

            this.CellColorGameObject.SetActive(true);
            this.CellDotGameObject.SetActive(false);
            this.CellMistakeGameObject.SetActive(false);
            this.RefreshShadow();
            // Running OnUpdate with zero time and zero shift applies this state's scale, or its
            // base position, at once instead of on the next frame.
            this.OnUpdate(0, 0, Vector2.zero);
        }

        public void SetDot(bool zenFixed, bool animation, bool playSound)
        {
            // zenFixed picks ZenDot, which RefreshDotType shows with the Zen children instead of
            // the plain dot ones.
            this.State = zenFixed ? StateType.ZenDot : StateType.Dot;
            // The dark child gets the sprite requested with true and the bright child the one
            // requested with false.
            this.CellDotDark.GetComponent<SpriteRenderer>().sprite =
                this.ResourceReferenceManager.GetDotSpriteName(this.MosaicEyeController.DotIndex, true);
            this.CellDotBright.GetComponent<SpriteRenderer>().sprite =
                this.ResourceReferenceManager.GetDotSpriteName(this.MosaicEyeController.DotIndex, false);
            if (animation)
            {
                this.ShowAnimator.Start();
            }

            if (playSound)
            {
                this.SoundManager.PlaySound(SoundType.LevelPattern);
            }

            this.CellColorGameObject.SetActive(false);
            this.CellDotGameObject.SetActive(true);
            this.CellMistakeGameObject.SetActive(false);
            this.RefreshDotType();
            this.RefreshShadow();
            this.OnUpdate(0, 0, Vector2.zero);
        }

        private void RefreshDotType()
        {
            // Exactly one of each bright/dark pair matches the theme. The dot pairs also need the
            // matching state, so a DotMistake or Color cell shows neither dot sprite.
            bool darkTheme = this.DarkTheme;
            bool brightTheme = !this.DarkTheme;
            bool dotState = this.State == StateType.Dot;
            bool zenDotState = this.State == StateType.ZenDot;
            this.CellEmptyBright.SetActive(brightTheme);
            this.CellEmptyDark.SetActive(darkTheme);
            this.CellDotBright.SetActive(brightTheme && dotState);
            this.CellDotDark.SetActive(darkTheme && dotState);
            this.CellZenDotBright.SetActive(brightTheme && zenDotState);
            this.CellZenDotDark.SetActive(darkTheme && zenDotState);
            this.CellMistakeBright.SetActive(brightTheme);
            this.CellMistakeDark.SetActive(darkTheme);
        }

        private void RefreshShadow()
        {
            // The crystal shadow is shown only in Color state; SetColor and SetDot refresh it.
            this.CellColorShadowGameObject.SetActive(this.State == StateType.Color);
        }

        public void SetDotMistake(bool animation)
        {
            // Unlike SetDot, no sprite is chosen and no sound plays; the mistake children keep the
            // theme from the last RefreshDotType.
            this.State = StateType.DotMistake;
            if (animation)
            {
                this.ShowAnimator.Start();
            }

            this.CellColorGameObject.SetActive(false);
            this.CellDotGameObject.SetActive(false);
            this.CellMistakeGameObject.SetActive(true);
            this.OnUpdate(0, 0, Vector2.zero);
        }

        public void SetColorSpecularAlpha(float colorSpecularAlpha)
        {
            // While the group completion animator runs, its Helper.Impulse curve overrides the
            // caller's alpha; the caller's value applies again once it stops.
            if (this.GroupCompletionAnimator.InProgress)
            {
                this.ColorSpecularAlpha.Set(Helper.Impulse(this.GroupCompletionAnimator.Progress));
            }
            else
            {
                this.ColorSpecularAlpha.Set(colorSpecularAlpha);
            }

            if (this.ColorSpecularAlpha.Changed)
            {
                this.CellColorSpecularSpriteRenderer.color =
                    RenderHelper.WhiteColor(this.ColorSpecularAlpha.CurrnetValue);
            }
        }

        private void DestroyTrail()
        {
            // The trail is unparented so it is not destroyed with the cell content; the timer in
            // OnUpdate removes it one time unit later.
            this.TrailDestroyTimer = 1;
            this.NeedDestroyTrail = true;
            if (this.TrailGameObject != null)
            {
                this.TrailGameObject.transform.SetParent(null);
            }
        }

        private float TrailDestroyTimer;
        private bool NeedDestroyTrail;

        private void CreateTrail()
        {
            // A second call does nothing while a trail already exists.
            if (this.TrailGameObject == null)
            {
                this.TrailGameObject = RenderHelper.CreateGameObject("Forge3d/trail_017_instance");
                // The trail is parented to the crystal in Color state and to the dot object in
                // every other state, at local depth 1.1. It is tinted through _TintColor with the
                // colour SetColor stored.
                if (this.State == StateType.Color)
                {
                    this.TrailGameObject.transform.SetParent(this.CellColorGameObject.transform);
                }
                else
                {
                    this.TrailGameObject.transform.SetParent(this.CellDotGameObject.transform);
                }

                this.TrailGameObject.transform.localPosition = new Vector3(0, 0, 1.1f);
                this.TrailGameObject.transform.localRotation = Quaternion.identity;
                this.TrailGameObject.GetComponent<TrailRenderer>().material.SetColor("_TintColor", this.Color);
            }
        }

        public void StartGroupCompletionSpecular()
        {
            // Its effect shows only through later SetColorSpecularAlpha calls, which read its
            // progress.
            this.GroupCompletionAnimator.Start();
        }

        public void ShowEmptyCell(Vector2 shift, float timeout)
        {
            // The timeout delays the slide-in of the empty tile from ShowEmptyShift; the shift is
            // read only while ShowEmptyAnimator runs.
            this.ShowEmptyTimeoutAnimator.Start(timeout);
            this.ShowEmptyShift = shift;
        }

        /// <summary>
        /// Unknown is both the default and what SetEmpty sets. ZenDot differs from Dot in
        /// RefreshDotType, in ShowAnimator scaling and in HideDotIfNeed.
        /// </summary>
        private enum StateType
        {
            Unknown,
            Color,
            Dot,
            ZenDot,
            DotMistake
        }
    }
}
