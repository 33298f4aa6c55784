/*
 * Base for canvas wrappers: it holds the root GameObject and lets subclasses look up children by
 * name.
 */
using UnityEngine;


namespace GuiLib
{
    public class Canvas 
    {
        public readonly GameObject GameObject;

        protected Canvas(GameObject gameObject)
        {
            GameObject = gameObject;
        }

        protected GameObject GetChild(string name)
        {
            return RenderHelper.GetChild(GameObject, name);
        }
    }
}
