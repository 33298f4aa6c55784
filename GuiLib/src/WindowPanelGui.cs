/*
 * Base class for windows that fade and slide in and out. A MoveableBool moves between hidden and
 * visible at WindowShowSpeed. Each OnUpdate advances that value and uses its float both as the
 * canvas-group alpha and as the slide offset from the position captured at construction. OnUpdate
 * switches the GameObject active only when the value's zero state changes. SetVisible only changes
 * the target and plays a transition sound, so OnUpdate must run every frame for the window to
 * move.
 */
using CategoryTheoryLib;
using InterfacesLib;
using UnityEngine;
using UtilsLib;

namespace GuiLib
{
    public class WindowPanelGui
    {
        protected readonly IGameObjectGui Base;
        private readonly IStateMachineSm StateMachineSm;
        protected readonly MoveableBool VisibleValue = new MoveableBool(false);
        /// <summary>
        /// The virtual position at construction, from which all slide offsets are measured;
        /// OnUpdate overwrites the position every frame, so moving Base directly does not last.
        /// </summary>
        private readonly Vector2 StartPosition;

        public GameObject GameObject => Base.GameObject;

        public WindowPanelGui(IStateMachineGf stateMachineGf, IStateMachineSm stateMachineSm, GameObject gameObject)
        {
            Base = stateMachineGf.CreateGameObjectGui(gameObject);
            StateMachineSm = stateMachineSm;
            VisibleValue.SetSpeed(RenderHelper.WindowShowSpeed);
            StartPosition = Base.GetVirtualPosition();
        }

        public virtual void OnUpdate(float elapse)
        {
            VisibleValue.OnUpdate(elapse);
            Base.SetCanvasGroupAlpha(VisibleValue.ValueFloat);
            // Applied only when the zero state changes, so the object is not reactivated every
            // frame, and activation follows whether the value is nonzero.
            if (VisibleValue.IsZeroVersion.Changed)
            {
                Base.SetActive(VisibleValue.NoZero());
            }
            Base.SetVirtualPosition(GetPosition(StartPosition, VisibleValue.ValueFloat));
        }

        /// <summary>
        /// Override to change the slide path; visible is the current animated float from the
        /// MoveableBool.
        /// </summary>
        protected virtual Vector2 GetPosition(Vector2 startPosition,
            float visible)
        {
            // Offset is Helper.Cos(1 - visible) * 100: 0 when visible is 1, and 100 when visible
            // is 0.
            return startPosition + new Vector2(0f, (1f - visible).Cos() * 100f);
        }

        public void SetVisible(bool visible)
        {
            // Sounds depend on ValueBool before Set: the open sound plays when it is false and
            // visible is true, and the close sound plays in the opposite case; repeated calls with
            // the same value play nothing.
            if (!VisibleValue.ValueBool)
            {
                if (visible)
                {
                    StateMachineSm.PlaySound(SoundType.WindowOpenTransition);
                }
            }
            if (VisibleValue.ValueBool && !visible)
            {
                StateMachineSm.PlaySound(SoundType.WindowCloseTransition);
            }
                
            VisibleValue.Set(visible);
        }

        public bool Hided()
        {
            // Queries the animated value rather than the target set by SetVisible, so the result
            // can lag behind a call to SetVisible(false).
            return VisibleValue.IsZero();
        }

        public GameObject GetChild(string name)
        {
            return Base.GetChild(name);
        }

        public void SetParent(GameObject go)
        {
            Base.SetParent(go);
        }

        public void SetSize(XVectorDelta2<VirtualScreenSpace> size)
        {
            Base.SetSize(size);
        }

        public void SetActive(bool active)
        {
            // Direct activation; OnUpdate sets activation again at the next zero-state change.
            Base.SetActive(active);
        }

        public void Destroy()
        {
             Base.Destroy();
        }

        public bool DoesNotExist()
        {
            return Base.DoesNotExist();
        }
    }
}
