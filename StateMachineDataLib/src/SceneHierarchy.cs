/*
 * Sets the main camera's orthographic size from the screen aspect and derives the grid scale that
 * turns cell shifts into world offsets. GridScale is static and each construction overwrites it,
 * so CellCoordShiftToVector3Global uses the values of the last instance built.
 */
using UnityEngine;
using GuiLib;

namespace StateMachineDataLib
{
    public class SceneHierarchy
    {
        public readonly GameObject CameraGameObject;
        public readonly Camera Camera;
        public readonly float Scale;
        public readonly float CameraSize;

        public static Vector3 GridScale = new Vector3(0.5f, 0.5f, 0.5f);
        public Vector3 GridConer = new Vector3(-4.3f, 1.7f, -5f);

        public SceneHierarchy()
        {
            CameraGameObject = RenderHelper.Find("Main Camera");
            Camera = CameraGameObject.GetComponent<Camera>();

            // Only aspects wider than 1.5 shrink the view: an aspect of 2 gives Scale 0.75 and
            // size 3.75, while anything narrower keeps size 5.
            if (Camera.aspect > 1.5f)
            {
                Scale = 1.5f/Camera.aspect;
            }
            else
            {
                Scale = 1f;
            }

            CameraSize = 5 * Scale;
            Camera.orthographicSize = CameraSize;

            var screenProportion =
                Screen.height * GuiHelper.GetRealToVirtualScaleFactor();
            // The world height, twice the orthographic size, is divided by 0.01 and by the screen
            // height in virtual units, which gives world units per virtual pixel.
            GridScale =
                RenderHelper.FloatToScale(Camera.orthographicSize * 2 / 0.01f /
                                          screenProportion);
        }

        public static Vector3 CellCoordShiftToVector3Global(Vector2 shift)
        {
            // The shift's y becomes the horizontal offset, and its x becomes the vertical offset
            // with the sign flipped, so a positive x moves down. For example, (2, 3) with
            // GridScale 0.5 gives (1.5, -1, 0).
            return new Vector3(shift.y * GridScale.x, -shift.x * GridScale.y, 0);
        }
    }
}
