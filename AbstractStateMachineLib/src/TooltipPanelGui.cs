/*
 * Shows a text tooltip that fades in and out through a MoveableBool that drives the canvas-group
 * alpha. Show sets the text and resets the fade, and the following OnUpdate sizes the panel to the
 * text width and places it near the requested point. Any left mouse press starts the fade-out.
 * OnUpdate must run every frame for the fade, the deferred sizing and the click check to happen.
 */
using CategoryTheoryLib;
using GuiLib;
using UnityEngine;
using UnityEngine.Events;
using UtilsLib;

namespace AbstractStateMachineLib
{
    public class TooltipPanelGui
    {
        private readonly IGameObjectGui Base;
        /// <summary>
        /// Speed 5 is set in the constructor; Hidden reports true only once the faded value reaches
        /// zero.
        /// </summary>
        private readonly MoveableBool Visible = new MoveableBool(false);

        public const int Height = 250;
        public const int OffsetX = 50;
        public const int OffsetY = 50;

        private readonly ITextGui Text;
        /// <summary>
        /// Recomputed in RefreshSize as the text's preferred width plus 200.
        /// </summary>
        public float Width = 1000.0F;
        private bool NeedRefreshSize;
        /// <summary>
        /// Holds the requested real-screen point until RefreshSize runs, and afterwards the panel's
        /// final real-screen position.
        /// </summary>
        private XVector2<RealScreenSpace> Position;

        // служит для того, чтобы отложить вычисление ширины на один кадр, так как текст не успевает прописаться
        public TooltipPanelGui(IStateMachineGf stateMachineGf, GameObject gameObject)
        {
            Base = stateMachineGf.CreateGameObjectGui(gameObject);
            Text = stateMachineGf.CreateTextGui(Base.GetChild("Text"));
            Visible.SetSpeed(5);
        }

        public static TooltipPanelGui Create(IStateMachineGf stateMachineGf, GameObject parent)
        {
            var result = new TooltipPanelGui(stateMachineGf, RenderHelper.CreateGameObject("Gui/TooltipPanelGui"));
            result.SetParent(parent);
            return result;
        }

        private void SetParent(GameObject go)
        {
            Base.SetParent(go);
        }

        public void OnUpdate(float elapse)
        {
            float preferredWidth = Text.GetPreferredWidth();
            Visible.OnUpdate(elapse);
            Base.SetCanvasGroupAlpha(Visible.ValueFloat);
            if (NeedRefreshSize)
            {
                NeedRefreshSize = false;
                RefreshSize();
            }

            // A left press anywhere hides the tooltip, including a press that arrives soon after
            // Show.
            if (Input.GetMouseButtonDown(0))
            {
                Hide();
            }
        }

        public bool Hidden()
        {
            return Visible.IsZero();
        }

        public void Hide()
        {
            Visible.Set(false);
        }

        public void Show(string text,
            XVector2<RealScreenSpace> position)
        {
            // The text area is enlarged first so that the preferred width measured later is not
            // limited by the old size.
            Text.SetSize(new XVectorDelta2<VirtualScreenSpace>(10000.0f, 10000.0f));
            Text.SetText(text);
            Position = position;
            NeedRefreshSize = true;
            // The fade is set false and then true, and the alpha is forced to 0, so the tooltip
            // fades in again instead of keeping its previous alpha.
            Visible.Set(false, true);
            Visible.Set(true);
            Base.SetCanvasGroupAlpha(0);
        }

        /// <summary>
        /// The panel is 250 high and centred horizontally, and its centre sits 125 above or below
        /// the point, toward the screen's vertical middle, so that one edge touches the point. For
        /// example, if the point is at x=100 and an 800-wide panel is centred at 960, the left edge
        /// at 560 is past the point, so the panel moves left by 460 and its left edge lands on
        /// x=100. The right-edge case mirrors this.
        /// </summary>
        private void RefreshSize()
        {
            float preferredWidth = Text.GetPreferredWidth();
            Width = preferredWidth + 200.0F;
            var size = new XVectorDelta2<VirtualScreenSpace>(Width, 250.0f);
            Base.SetSize(size);
            var virtualPosition = LinearSpaceHelper.RealToVirtualMap.Map(Position);
            var moveToXY =
                new XVector2<VirtualScreenSpace>(LinearSpaceHelper.VirtualScreenSpace.Width / 2,
                    virtualPosition.Y - 125.0f);
            if (virtualPosition.Y < LinearSpaceHelper.VirtualScreenSpace.Height / 2)
            {
                moveToXY =
                    new XVector2<VirtualScreenSpace>(LinearSpaceHelper.VirtualScreenSpace.Width / 2,
                        virtualPosition.Y + 125.0f);
            }

            if (moveToXY.X - size.X / 2 > virtualPosition.X)
            {
                var deltaX = moveToXY.X - size.X / 2 - virtualPosition.X;
                moveToXY += new XVectorDelta2<VirtualScreenSpace>(-deltaX, 0);
            }

            if (moveToXY.X + size.X / 2 < virtualPosition.X)
            {
                var deltaX = moveToXY.X + size.X / 2 - virtualPosition.X;
                moveToXY += new XVectorDelta2<VirtualScreenSpace>(-deltaX, 0);
            }

            Visible.Set(true);
            // The virtual placement is mapped back to real space before it is stored and applied.
            Position = LinearSpaceHelper.RealToVirtualMap.BackMap(moveToXY);
            Base.SetPosition(Position);
        }

        public bool DoesNotExist()
        {
            return Base.DoesNotExist();
        }

        public void Destroy()
        {
            Base.Destroy();
        }
    }
}
