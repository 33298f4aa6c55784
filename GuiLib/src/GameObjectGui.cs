/*
 * Wraps a Unity UI GameObject and its RectTransform behind IGameObjectGui. It handles activation,
 * parenting, anchored ("virtual") and world ("global real") positions, size, rotation, CanvasGroup
 * alpha and pointer events. Most setters first record the requested value in a per-property
 * version field, truncated to int for positions, sizes and rotation. They write the Unity
 * component only when that field reports a change. Setting a virtual position resets the
 * real-position versions, and setting a real position resets the virtual ones, because each move
 * leaves the other's recorded value stale. Subclasses reuse the cached RectTransform,
 * ActiveVersion and AddEventAction.
 */
using CategoryTheoryLib;
using System;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UtilsLib;

namespace GuiLib
{
    internal class GameObjectGui : IGameObjectGui
    {
        /// <summary>
        /// Looked up once in the constructor and shared with subclasses; every position, size and
        /// rotation call goes through it.
        /// </summary>
        protected readonly RectTransform RectTransformComponent;

        public GameObjectGui([NotNull] GameObject gameObject)
        {
            GameObject = gameObject;
            RectTransformComponent = gameObject.GetComponent<RectTransform>();
            // Seeds the active-state record with the object's real activeSelf, so SetActive
            // compares against the actual initial state rather than the field's default.
            ActiveVersion.Set(GameObject.activeSelf);
        }

        [NotNull]
        public GameObject GameObject { get; private set; }

        private CanvasGroup CanvasGroup;

        /// <summary>
        /// The position, size and rotation versions store truncated ints, so requests such as 10.2
        /// and then 10.7 both record 10 and are compared as equal.
        /// </summary>
        private VersionValue<int> VirtualPositionXVersion;
        private VersionValue<int> VirtualPositionYVersion;
        private VersionValue<int> GlobalRealPositionXVersion;
        private VersionValue<int> GlobalRealPositionYVersion;

        protected VersionValue<bool> ActiveVersion;

        private VersionValue<int> RotationVersion;
        private VersionValue<int> WidthVersion;
        private VersionValue<int> HeightVersion;

        private VersionFloat01 CanvasGroupAlphaVersion;

        /// <summary>
        /// Set by Destroy; DoesNotExist is a separate check that asks Unity whether the object is
        /// gone.
        /// </summary>
        public bool Destroyed { get; set; }

        /// <summary>
        /// GameObject.SetActive is called only when ActiveVersion reports a change after recording
        /// the new state.
        /// </summary>
        public void SetActive(bool active)
        {
            ActiveVersion.Set(active);
            if (ActiveVersion.Changed)
            {
                GameObject.SetActive(active);
            }
        }

        public GameObject GetChild([NotNull] string name)
        {
            return RenderHelper.GetChild(GameObject, name);
        }

        public GameObject GetChildNullable([NotNull] string name)
        {
            return RenderHelper.GetChildNullable(GameObject, name);
        }

        /// <summary>
        /// worldPositionStays is false, so the object keeps its local position, anchors and scale
        /// under the new parent instead of being adjusted to keep its world placement.
        /// </summary>
        public void SetParent([NotNull] GameObject go)
        {
            GameObject.transform.SetParent(go.transform, false);
        }

        public void SetParent([NotNull] IGameObjectGui go)
        {
            GameObject.transform.SetParent(go.GameObject.transform, false);
        }

        /// <summary>
        /// Marks the wrapper as destroyed after handing the object to RenderHelper; the wrapper
        /// itself stays usable as a reference.
        /// </summary>
        public virtual void Destroy()
        {
            RenderHelper.DestroyGameObject(GameObject);
            Destroyed = true;
        }

        public Vector2 GetVirtualPosition()
        {
            return RectTransformComponent.anchoredPosition;
        }

        /// <summary>
        /// Drops the z component of the world position.
        /// </summary>
        public Vector2 GetGlobalRealPosition()
        {
            var newPos = RectTransformComponent.position;
            return new Vector2(newPos.x, RectTransformComponent.position.y);
        }

        public Vector3 GetWorldPosition()
        {
            return RectTransformComponent.position;
        }

        /// <summary>
        /// Half of sizeDelta is converted to world space and subtracted from (GetWorldConer2 adds
        /// it to) the position. Example: position (500,300), sizeDelta (100,40), unit scale and no
        /// rotation give (450,280) here and (550,320) in GetWorldConer2. These are the rect's
        /// corners only with a centered pivot and a sizeDelta equal to the rect size.
        /// </summary>
        public Vector3 GetWorldConer1()
        {
            var vector3 = RectTransformComponent.TransformVector(RectTransformComponent.sizeDelta / 2);
            return RectTransformComponent.position - vector3;
        }

        public Vector3 GetWorldConer2()
        {
            var vector3 = RectTransformComponent.TransformVector(RectTransformComponent.sizeDelta / 2);
            return RectTransformComponent.position + vector3;
        }

        public Vector2 GetVirtualSize()
        {
            return RectTransformComponent.sizeDelta;
        }

        /// <summary>
        /// SetSizeWithCurrentAnchors sets the actual rect size even with stretched anchors, while
        /// GetVirtualSize returns sizeDelta, which equals that size only when the anchors coincide.
        /// </summary>
        public void SetVirtualSize(Vector2 pos)
        {
            WidthVersion.Set((int)pos.x);
            HeightVersion.Set((int)pos.y);

            // Both axes are rewritten if either truncated dimension changed, using the unrounded
            // floats.
            if (WidthVersion.Changed || HeightVersion.Changed)
            {
                RectTransformComponent.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, pos.x);
                RectTransformComponent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, pos.y);
            }
        }

        public void SetVirtualPosition(Vector2 pos)
        {
            SetVirtualPosition(pos.x, pos.y);
        }

        /// <summary>
        /// Moves the anchored position. The real-position versions are reset because the world
        /// position changes too, so a later SetGlobalRealPosition to the previously recorded value
        /// is not compared against stale data.
        /// </summary>
        public void SetVirtualPosition(float x, float y)
        {
            VirtualPositionXVersion.Set((int)x);
            VirtualPositionYVersion.Set((int)y);
            GlobalRealPositionXVersion.Reset();
            GlobalRealPositionYVersion.Reset();

            if (VirtualPositionXVersion.Changed || VirtualPositionYVersion.Changed)
            {
                RectTransformComponent.anchoredPosition = new Vector3(x, y);
            }
        }

        /// <summary>
        /// This writes only the horizontal component of the anchored position.
        /// </summary>
        public void SetVirtualPositionX(float x)
        {
            // Only the X version and the real X version are touched; the Y records stay as they
            // were.
            VirtualPositionXVersion.Set((int)x);
            GlobalRealPositionXVersion.Reset();

            if (VirtualPositionXVersion.Changed)
            {
                RectTransformComponent.anchoredPosition = new Vector2(x, RectTransformComponent.anchoredPosition.y);
            }
        }

        public void SetVirtualPositionY(float y)
        {
            VirtualPositionYVersion.Set((int)y);
            GlobalRealPositionYVersion.Reset();

            if (VirtualPositionYVersion.Changed)
            {
                RectTransformComponent.anchoredPosition = new Vector2(RectTransformComponent.anchoredPosition.x, y);
            }
        }

        /// <summary>
        /// Moves the object by world position and resets the virtual-position versions, whose
        /// recorded anchored values no longer describe the object.
        /// </summary>
        public void SetGlobalRealPosition(Vector2 realPosition)
        {
            GlobalRealPositionXVersion.Set((int)realPosition.x);
            GlobalRealPositionYVersion.Set((int)realPosition.y);
            VirtualPositionXVersion.Reset();
            VirtualPositionYVersion.Reset();

            if (GlobalRealPositionXVersion.Changed || GlobalRealPositionYVersion.Changed)
            {
                RectTransformComponent.position = realPosition;
            }
        }

        /// <summary>
        /// The CanvasGroup is looked up lazily and cached. A missing component throws before
        /// anything is recorded, and every later call retries the lookup and throws again.
        /// </summary>
        public void SetCanvasGroupAlpha(float alpha)
        {
            if (CanvasGroup == null)
            {
                CanvasGroup = GameObject.GetComponent<CanvasGroup>();
                if (CanvasGroup == null)
                {
                    throw new Exception(String.Format("There is no CanvasGroup component on gameObject '{0}'", GameObject.name));
                }
            }

            CanvasGroupAlphaVersion.Set(alpha);
            if (CanvasGroupAlphaVersion.Changed)
            {
                CanvasGroup.alpha = alpha;
            }
        }

        /// <summary>
        /// Each call appends new EventTrigger entries, so calling this twice leaves both listeners
        /// registered.
        /// </summary>
        public void SetOverListener(IOverListener overListener)
        {
            AddEventAction(EventTriggerType.PointerEnter, d => overListener.OnStartOver());
            AddEventAction(EventTriggerType.PointerExit, d => overListener.OnEndOver());
        }

        public void SetDragListener(IDragListener dragListener)
        {
            AddEventAction(EventTriggerType.BeginDrag, d => dragListener.OnStartDrag());
            AddEventAction(EventTriggerType.EndDrag, d => dragListener.OnEndDrag());
        }

        /// <summary>
        /// Reuses the object's EventTrigger or adds one. The entry gets its own TriggerEvent, so
        /// its listener fires only for the given event type.
        /// </summary>
        protected void AddEventAction(EventTriggerType type, UnityEngine.Events.UnityAction<BaseEventData> action)
        {
            var eventTrigger = GameObject.GetComponent<EventTrigger>();
            if (eventTrigger == null)
            {
                eventTrigger = GameObject.AddComponent<EventTrigger>();
            }

            var entry = new EventTrigger.Entry { eventID = type, callback = new EventTrigger.TriggerEvent() };
            entry.callback.AddListener(action);
            eventTrigger.triggers.Add(entry);
        }

        public void SetScale(float x, float y)
        {
            RectTransformComponent.localScale = new Vector3(x, y, 1);
        }

        /// <summary>
        /// Relies on Unity's overloaded equality, which reports a destroyed object as null.
        /// </summary>
        public bool DoesNotExist()
        {
            return GameObject == null;
        }

        public XVector2<VirtualScreenSpace> GetLocalVirtualPosition()
        {
            return new XVector2<VirtualScreenSpace>(GetVirtualPosition());
        }

        /// <summary>
        /// The nearest parent Canvas decides the conversion. In overlay mode the world position
        /// already is in screen pixels; in world-space mode it is projected through Camera.main.
        /// Any other render mode throws.
        /// </summary>
        public XVector2<RealScreenSpace> GetPositionReal()
        {
            var vector3 = RectTransformComponent.position;
            var canvas = GameObject.GetComponentInParent<UnityEngine.Canvas>();
            var mode = canvas.renderMode;
            switch (mode)
            {
                case RenderMode.ScreenSpaceOverlay:
                    return new XVector2<RealScreenSpace>((Vector2)vector3);
                case RenderMode.WorldSpace:
                    var vector32 = Camera.main.WorldToScreenPoint(vector3);
                    return new XVector2<RealScreenSpace>((Vector2)vector32);
                default:
                    throw new Exception("I do not know what to do");
            }
        }

        public void SetLocalPosition(XVector2<VirtualScreenSpace> vector)
        {
            SetVirtualPosition(vector.Vector2);
        }

        /// <summary>
        /// Same logic as SetGlobalRealPosition, taking a typed real-screen vector.
        /// </summary>
        public void SetPosition(XVector2<RealScreenSpace> position)
        {
            GlobalRealPositionXVersion.Set((int)position.X);
            GlobalRealPositionYVersion.Set((int)position.Y);
            VirtualPositionXVersion.Reset();
            VirtualPositionYVersion.Reset();

            if (GlobalRealPositionXVersion.Changed || GlobalRealPositionYVersion.Changed)
            {
                RectTransformComponent.position = position.Vector2;
            }
        }

        /// <summary>
        /// Typed counterpart of SetVirtualSize, sharing the same width and height versions, so both
        /// methods see each other's writes.
        /// </summary>
        public void SetSize(XVectorDelta2<VirtualScreenSpace> size)
        {
            WidthVersion.Set((int)size.X);
            HeightVersion.Set((int)size.Y);

            if (WidthVersion.Changed || HeightVersion.Changed)
            {
                RectTransformComponent.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.X);
                RectTransformComponent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.Y);
            }
        }

        public XVectorDelta2<VirtualScreenSpace> GetVirtualSize2()
        {
            return new XVectorDelta2<VirtualScreenSpace>(RectTransformComponent.sizeDelta);
        }

        /// <summary>
        /// The angle is tracked as a truncated int, so changes below one degree within the same
        /// integer are not applied. It sets world rotation about the z axis, overriding any
        /// rotation inherited from parents.
        /// </summary>
        public void SetRotation(float angle)
        {
            RotationVersion.Set((int)angle);

            if (RotationVersion.Changed)
            {
                RectTransformComponent.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
        }

        /// <summary>
        /// Requires a SpriteReferenceMono component on the object, and index must lie within its
        /// SpriteList.
        /// </summary>
        public Sprite GetSpriteReferenceSprite(int index)
        {
            return GameObject.GetComponent<SpriteReferenceMono>().SpriteList[index];
        }
    }
}
