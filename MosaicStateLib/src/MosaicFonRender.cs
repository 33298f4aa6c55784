/*
 * Builds the background sprite for a level grid, with dark and bright game backgrounds and a win
 * background, and animates its scale and visibility. The constructor creates the prefab, puts it
 * under the grid transform, centres it on the grid and sizes it from the row and column counts.
 * OnUpdate must run each frame to move the scale and visibility and to push colours to the
 * sprites. After Show, the win background fades in while both game backgrounds fade out, each
 * scaled by the eye controller's BorderAlpha. SetDarkFon picks which game background is active.
 */
using System;
using StateMachineDataLib;
using CategoryTheoryLib;
using UtilsLib;
using GuiLib;
using UnityEngine;
using DataBaseLib;
using InterfacesLib;

namespace MosaicStateLib
{
    public class MosaicFonRender
    {
        private readonly GameObject GameObject;
        private readonly GameObject WinFon;
        private readonly GameObject GameFonDark;
        private readonly GameObject GameFonBright;
        private readonly SpriteRenderer GameFonDarkSpriteRenderer;
        private readonly SpriteRenderer GameFonBrightSpriteRenderer;
        private readonly SpriteRenderer WinFonSpriteRenderer;
        private readonly MoveableBool Visible = new MoveableBool(false);
        private readonly MoveableVector3 Scale = new MoveableVector3();
        private VersionFloat01 VisibleVersion = new VersionFloat01(0);
        private readonly MosaicEyeController MosaicEyeController;

        public MosaicFonRender(Transform gridGameObjectTransform, LevelData levelData, MosaicEyeController mosaicEyeController)
        {
            this.MosaicEyeController = mosaicEyeController;
            GameObject = RenderHelper.CreateGameObject("Gameplay/MosaicFonPref");
            GameObject.transform.SetParent(gridGameObjectTransform);
            // This centres the object on the grid. For 5 rows and 7 columns it sits at row 2 and
            // column 3, the middle cell.
            GameObject.transform.localPosition = GridHelper.ToVector3Local((levelData.LevelGrid.RowCount - 1f) / 2f, (levelData.LevelGrid.ColumnCount - 1f) / 2f, 0);
            // ColumnCount*68 is multiplied as integers before the float division. For example, 4
            // columns give 272/256 = 1.0625.
            GameObject.transform.localScale = new Vector3(levelData.LevelGrid.ColumnCount * 68 / 256f, levelData.LevelGrid.RowCount * 68 / 256f, 1);
            GameFonDark = RenderHelper.GetChild(GameObject, "GameFonDark");
            GameFonDarkSpriteRenderer = GameFonDark.GetComponent<SpriteRenderer>();
            GameFonBright = RenderHelper.GetChild(GameObject, "GameFonBright");
            GameFonBrightSpriteRenderer = GameFonBright.GetComponent<SpriteRenderer>();
            WinFon = RenderHelper.GetChild(GameObject, "WinFon");
            WinFonSpriteRenderer = WinFon.GetComponent<SpriteRenderer>();

            GameFonDark.transform.localPosition = GridHelper.ToVector3Local(0, 0, 0.04f);
            GameFonBright.transform.localPosition = GridHelper.ToVector3Local(0, 0, 0.04f);
            // The win background gets a different z offset from the two game backgrounds, so it
            // sits at a different depth.
            WinFon.transform.localPosition = GridHelper.ToVector3Local(0, 0, 0.8f);

            // Scale starts at the constructor's localScale, so the first OnUpdate causes no jump
            // and MoveScale animates from this size.
            Scale.Set(new Vector3(levelData.LevelGrid.ColumnCount * 68 / 256f, levelData.LevelGrid.RowCount * 68 / 256f, 1));
        }

        public void OnUpdate(float elapse)
        {
            Scale.OnUpdate(elapse);
            Visible.OnUpdate(elapse);
            VisibleVersion.Set(Visible.ValueFloat);

            // The transform is written only when the scale has moved.
            if (Scale.IsChanged) GameObject.transform.localScale = Scale.Current;
            // The win object is switched on or off only when visibility crosses zero. It stays
            // active for any nonzero value.
            if (Visible.IsZeroVersion.Changed) WinFon.SetActive(Visible.NoZero());
            // Colours are rebuilt when this object's visibility changes or when the eye's border
            // colour changes, since that colour is built from BorderAlpha.
            if (VisibleVersion.Changed || MosaicEyeController.BorderVersionColor.Changed)
            {
                WinFonSpriteRenderer.color = RenderHelper.WhiteColor(VisibleVersion.CurrnetValue);
                // For example, BorderAlpha 1 and visibility 0.25 give the win background 0.25 and
                // both game backgrounds 0.75.
                GameFonDarkSpriteRenderer.color = RenderHelper.WhiteColor(MosaicEyeController.BorderAlpha * (1 - VisibleVersion.CurrnetValue));
                GameFonBrightSpriteRenderer.color = RenderHelper.WhiteColor(MosaicEyeController.BorderAlpha * (1 - VisibleVersion.CurrnetValue));
            }
        }

        public void MoveScale(Vector2 scale, float speed, Func<float, float> func)
        {
            // Only x and y are animated; z is kept at 1.
            Scale.MoveWithConstTime(new Vector3(scale.x, scale.y, 1), speed, func, false);
        }

        public void SetDarkFon(bool dark)
        {
            // Exactly one of the two game backgrounds is active after this call.
            GameFonDark.SetActive(dark);
            GameFonBright.SetActive(!dark);
        }

        public void Show()
        {
            // This only sets the target. The fade-in happens over later OnUpdate calls.
            Visible.Set(true);
        }
    }
}
