/*
 * Base wrapper contract around a Unity GameObject that the element interfaces here extend. It
 * covers activation, lookup of children by name, positioning, sizing, scale, rotation,
 * canvas-group alpha, parenting and destruction. Positions and sizes are passed either as plain
 * Vector2 values or as XVector2 and XVectorDelta2 values whose type parameter marks them as
 * VirtualScreenSpace or RealScreenSpace.
 */
using CategoryTheoryLib;
using InterfacesLib;
using UnityEngine;

namespace GuiLib
{
    public interface IGameObjectGui
    {
        GameObject GameObject { get; }

        void SetActive(bool active);

        GameObject GetChild(string name);

        GameObject GetChildNullable(string name);

        void SetLocalPosition(XVector2<VirtualScreenSpace> vector);

        XVector2<VirtualScreenSpace> GetLocalVirtualPosition();

        void SetVirtualPosition(Vector2 pos);

        void SetCanvasGroupAlpha(float alpha);

        void SetParent(IGameObjectGui go);

        void SetParent(GameObject go);

        Vector3 GetWorldPosition();

        Vector2 GetVirtualPosition();

        void SetOverListener(IOverListener overListener);

        void SetSize(XVectorDelta2<VirtualScreenSpace> size);

        void SetScale(float x, float y);

        void SetRotation(float angle);

        void SetVirtualSize(Vector2 pos);

        void SetPosition(XVector2<RealScreenSpace> position);

        Vector2 GetVirtualSize();

        void SetVirtualPosition(float x, float y);

        void SetGlobalRealPosition(Vector2 realPosition);

        void Destroy();

        bool DoesNotExist();
        /// <summary>
        /// TabWindowPanelGui reads index 0 as its active tab sprite and index 1 as its inactive tab
        /// sprite.
        /// </summary>
        Sprite GetSpriteReferenceSprite(int index);
    }
}
