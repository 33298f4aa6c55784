/*
 * Wraps the mosaic GUI canvas GameObject and can resize it to the screen. The object is either
 * created from the prefab resource or found in the scene by name.
 */
using GuiLib;
using UnityEngine;

namespace StateMachineDataLib {
    public class MosaicCanvas : GuiLib.Canvas {
        private MosaicCanvas(GameObject gameObject) : base(gameObject) {}

        public static MosaicCanvas Create() {
            GameObject go = RenderHelper.CreateGameObject("Gui/MosaicCanvasPref");
            return new MosaicCanvas(go);
        }

        public static MosaicCanvas Find() {
            GameObject go = RenderHelper.Find("MosaicCanvasPref");
            return new MosaicCanvas(go);
        }

        public static MosaicCanvas Find(string name) {
            GameObject go = RenderHelper.Find(name);
            return new MosaicCanvas(go);
        }

        /// <summary>
        /// Sizes the canvas in virtual units, which are screen pixels times the real-to-virtual
        /// factor; a 1920-pixel-wide screen with a factor of 0.5 gives a width of 960.
        /// </summary>
        public void SetRealSize() {
            float scale = GuiHelper.GetRealToVirtualScaleFactor();
            RectTransform rt = this.GameObject.GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width * scale);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height * scale);
        }
    }
}
