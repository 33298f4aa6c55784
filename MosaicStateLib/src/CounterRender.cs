/*
 * Shows one numbered marker on a grid cell. The constructor loads either the line-counter or the
 * cell-counter prefab and parents it to the grid transform. It then finds the digit image under
 * CounterCanvas/CounterImage and applies the initial number and position. After that, callers move
 * the marker with SetPosition, change the digit with SetNumber, toggle it with SetVisible and
 * remove it with Destroy.
 */
using CategoryTheoryLib;
using GuiLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace MosaicStateLib
{
    public class CounterRender : IRender
    {
        private readonly GameObject CellCounterGameObject;
        private readonly SpriteReferenceMono SpriteReferenceMono;
        private readonly bool IsLineCounter;
        private readonly IImageGui CounterImage;
        private readonly SpriteRenderer CellCounterSpriteRenderer;
        public Index2<LevelGrid> CellCoord;
        /// <summary>
        /// Remembers the last number so that SetNumber touches the image only when the number
        /// changes.
        /// </summary>
        private VersionValue<int> NumberVersion;

        public CounterRender(Index2<LevelGrid> cellCoord, int number, Transform gridGameObjectTransform, bool isLineCounter, IStateMachineGf stateMachineGf)
        {
            IsLineCounter = isLineCounter;
            if (isLineCounter)
            {
                CellCounterGameObject = RenderHelper.CreateGameObject(
                    $"Gameplay/LineCounter");
            }
            else
            {
                CellCounterGameObject = RenderHelper.CreateGameObject(
                    $"Gameplay/CellCounter");
            }
            CellCounterGameObject.transform.SetParent(gridGameObjectTransform);
            CellCounterGameObject.transform.localScale = RenderHelper.FloatToScale(1f);
            CounterImage = stateMachineGf.CreateImageGui(
                RenderHelper.GetChild(
                    RenderHelper.GetChild(
                        CellCounterGameObject, "CounterCanvas"), "CounterImage"));
            CellCounterSpriteRenderer = CellCounterGameObject.GetComponent<SpriteRenderer>();
            SpriteReferenceMono = RenderHelper.GetComponentRelyable<SpriteReferenceMono>(CellCounterGameObject);
            SetNumber(number);
            SetPosition(cellCoord);
        }
        public bool Destroyed { get; private set; }

        /// <summary>
        /// Toggles the whole GameObject, digit included, and leaves Destroyed untouched.
        /// </summary>
        public void SetVisible(bool visible)
        {
            CellCounterGameObject.SetActive(visible);
        }

        public void SetNumber(int number)
        {
            NumberVersion.Set(number);
            if (NumberVersion.Changed)
            {
                // Zero or negative numbers hide the digit image instead of looking up a sprite,
                // which is why counters numbered -1 show no digit.
                if (number <= 0)
                {
                    CounterImage.SetActive(false);
                }
                else
                {
                    CounterImage.SetActive(true);
                    CounterImage.SetSprite(GameplayHelper.GetDigitSpriteName(SpriteReferenceMono, number));
                }
            }
        }

        public void SetPosition(Index2<LevelGrid> cellCoord)
        {
            CellCoord = cellCoord;

            // Line counters pass 5 and cell counters pass 2.2 as the second argument of
            // GridHelper.ToVector3Local, so the two kinds are placed differently on the same cell.
            if (IsLineCounter)
            {
                CellCounterGameObject.transform.localPosition = GridHelper.ToVector3Local(cellCoord, 5);
            }
            else
            {
                CellCounterGameObject.transform.localPosition = GridHelper.ToVector3Local(cellCoord, 2.2f);
            }
        }

        public void Destroy()
        {
            // The Destroyed guard makes the GameObject be destroyed only once, even on repeated
            // calls.
            if (!Destroyed)
            {
                RenderHelper.DestroyGameObject(CellCounterGameObject);
                Destroyed = true;
            }
        }

        public void SetColor(Color color)
        {
            CellCounterSpriteRenderer.color = color;
        }
    }
}
