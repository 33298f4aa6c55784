/*
 * Instantiates a named prefab when constructed and exposes its GameObject and Transform. Destroy
 * hands that object to RenderHelper to be destroyed.
 */
namespace StateMachineDataLib
{
    using GuiLib;
    using UnityEngine;

    public class SimpleFxObject : IFxObject
    {
        public SimpleFxObject(string prefab)
        {
            this.GameObject = RenderHelper.CreateGameObject(prefab);
        }

        public readonly GameObject GameObject;
        public Transform Transform { get { return this.GameObject.transform; } }

        public void Destroy()
        {
            RenderHelper.DestroyGameObject(this.GameObject);
        }
    }
}
