/*
 * Draws one cell of the theme preview grid. The grid index fixes the cell's position and the
 * palette slot its crystal uses. Set applies the dark or light theme and the chosen dot and
 * crystal sets. The dot and crystal icons are optional children that are skipped when absent.
 */
namespace StateMachineDataLib
{
    using System;
    using CategoryTheoryLib;
    using DataBaseLib;
    using GuiLib;
    using UnityEngine;

    public class ThemeCellGui
    {
        public ThemeCellGui(Index2<LevelGrid> index, IStateMachineGf stateMachineGf, ResourceReferenceManager resourceReferenceManager, GameObject gameObject)
        {
            this.Base = stateMachineGf.CreateImageGui(gameObject);
            this.ResourceReferenceManager = resourceReferenceManager;
            this.Index = index;
            GameObject dotGameObject = this.Base.GetChildNullable("DotIcon");
            // A null icon means the prefab has no such child, and Set then leaves that layer
            // alone.
            this.DotIcon = dotGameObject == null ? null : stateMachineGf.CreateImageGui(dotGameObject);
            GameObject crystalGameObject = this.Base.GetChildNullable("CrystalIcon");
            this.CrystalIcon = crystalGameObject == null ? null : stateMachineGf.CreateImageGui(crystalGameObject);

            if (this.CrystalIcon != null)
            {
                // The crystal is sized larger than the cell (92x91 against 76x73), so it overhangs
                // the cell edges.
                this.CrystalIcon.SetSize(new XVectorDelta2<VirtualScreenSpace>(CrystalWidth, CrystalHeight));
            }

            this.Base.SetSize(new XVectorDelta2<VirtualScreenSpace>(Width, Height));
            // Column (Value2) moves right and row (Value1) moves down. For example, index (2,3)
            // lands at (228, -146).
            this.Base.SetLocalPosition(new XVector2<VirtualScreenSpace>(Width * index.Value2, -Height * index.Value1));
        }

        public void Set(bool darkTheme, Index1<DotSet> dotIndex, Index1<CrystalSet> crystalIndex)
        {
            // The empty-cell background depends only on the theme.
            this.Base.SetSprite(this.ResourceReferenceManager.GetCellEmptySpriteName(darkTheme));

            if (this.DotIcon != null)
            {
                this.DotIcon.SetSprite(this.ResourceReferenceManager.GetDotSpriteName(dotIndex, darkTheme));
            }

            if (this.CrystalIcon != null)
            {
                // The crystal sprite combines the chosen crystal set with a palette slot that
                // depends only on this cell's grid position.
                this.CrystalIcon.SetSprite(this.ResourceReferenceManager.GetCrystalSprite(crystalIndex, GetPaletteIndex()));
            }
        }

        /// <summary>
        /// Maps eight of the positions with row and column from 1 to 3 to fixed palette slots, and
        /// every other position, including (2,2), to slot 1. For example, (1,2) gives 12 and (4,4)
        /// gives 1.
        /// </summary>
        private Index1<PaletteSlot> GetPaletteIndex()
        {
            if (this.Index.Value1 == 1 && this.Index.Value2 == 1)
            {
                return new Index1<PaletteSlot>(17);
            }

            if (this.Index.Value1 == 1 && this.Index.Value2 == 2)
            {
                return new Index1<PaletteSlot>(12);
            }

            if (this.Index.Value1 == 1 && this.Index.Value2 == 3)
            {
                return new Index1<PaletteSlot>(10);
            }

            if (this.Index.Value1 == 2 && this.Index.Value2 == 1)
            {
                return new Index1<PaletteSlot>(8);
            }

            if (this.Index.Value1 == 2 && this.Index.Value2 == 3)
            {
                return new Index1<PaletteSlot>(2);
            }

            if (this.Index.Value1 == 3 && this.Index.Value2 == 1)
            {
                return new Index1<PaletteSlot>(19);
            }

            if (this.Index.Value1 == 3 && this.Index.Value2 == 2)
            {
                return new Index1<PaletteSlot>(5);
            }

            if (this.Index.Value1 == 3 && this.Index.Value2 == 3)
            {
                return new Index1<PaletteSlot>(15);
            }

            return new Index1<PaletteSlot>(1);
        }

        private readonly IImageGui Base;
        private const int Width = 76;
        private const int Height = 73;
        private const int CrystalWidth = 92;
        private const int CrystalHeight = 91;
        private readonly ResourceReferenceManager ResourceReferenceManager;
        private readonly Index2<LevelGrid> Index;
        private readonly IImageGui DotIcon;
        private readonly IImageGui CrystalIcon;
    }
}
