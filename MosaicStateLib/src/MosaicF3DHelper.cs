using System;
using UnityEngine;
using UtilsLib;
using StateMachineDataLib;
using MosaicStateLib;

public static class MosaicF3DHelper
{
    /// <summary>
    /// Each explosion type maps to one prefab. The effect is parented first, so the local position,
    /// scale and rotation are measured in the parent's space.
    /// </summary>
    public static F3DFxObject CreateExplosion(ExplosionType explosionType, Vector3 localPosition, Transform parent)
    {
        switch (explosionType)
        {
            case ExplosionType.Explosion1:
                {
                    var FxObj_ = new F3DFxObject("Forge3d/solo_gun_flames_instance");
                    FxObj_.GameObject.transform.SetParent(parent);
                    FxObj_.GameObject.transform.localPosition = localPosition;
                    FxObj_.GameObject.transform.localScale = GuiLib.RenderHelper.FloatToScale(1);
                    return FxObj_;
                }
            // Both red puzzle waves share one prefab. It is shrunk to 0.1 and turned -90 degrees
            // about X.
            case ExplosionType.PuzzleWaveRed:
            case ExplosionType.PuzzleWaveRed2:
                {
                    var FxObj_ = new F3DFxObject("Forge3d/pulsewave_004_instance");

                    FxObj_.GameObject.transform.SetParent(parent);
                    FxObj_.GameObject.transform.localPosition = localPosition;
                    FxObj_.GameObject.transform.localScale = GuiLib.RenderHelper.FloatToScale(0.1f);
                    FxObj_.GameObject.transform.localRotation = Quaternion.Euler(-90, 0, 0);
                    return FxObj_;
                }
            case ExplosionType.Sparcle:
                {
                    var FxObj_ = new F3DFxObject("Forge3d/flames_impact_red_instance");
                    FxObj_.GameObject.transform.SetParent(parent);
                    FxObj_.GameObject.transform.localPosition = localPosition;
                    FxObj_.GameObject.transform.localScale = GuiLib.RenderHelper.FloatToScale(1);
                    FxObj_.GameObject.transform.localRotation = Quaternion.identity;
                    return FxObj_;
                }
        }

        // Any explosion type not handled above reaches this line and throws an Exception with no
        // message.
        throw new Exception();
    }

    /// <summary>
    /// Without a center transform, the effect stays at the root, so the given position acts as a
    /// world position. The scale of 30 is applied in either case.
    /// </summary>
    public static IFxObject CreateFireworks(int type, Transform centerGameObject, Vector3 position)
    {
        var FxObj_ = new SimpleFxObject(GetFireworksPrefab(type));
        if (centerGameObject != null)
            FxObj_.GameObject.transform.SetParent(centerGameObject);
        FxObj_.GameObject.transform.localPosition = position;
        FxObj_.GameObject.transform.localScale = GuiLib.RenderHelper.FloatToScale(30);
        FxObj_.GameObject.transform.localRotation = Quaternion.identity;
        return FxObj_;
    }

    private static string GetFireworksPrefab(int type)
    {
        // The type is reduced modulo 6 with Helper.Mod to pick one of six prefabs. For example,
        // type 8 gives 2, which selects Star_Burst_04.
        switch (Helper.Mod(type, 6))
        {
            case 0: return "UeTools/Star_Burst_01";
            case 1: return "UeTools/Star_Burst_02";
            case 2: return "UeTools/Star_Burst_04";
            case 3: return "UeTools/Lights_Burst_01";
            case 4: return "UeTools/Lights_Burst_02";
            case 5: return "UeTools/Lights_Burst_03";
        }

        // This is reached only if Helper.Mod returns a value outside 0 to 5.
        throw new Exception();
    }

    public static TrailFlashFxObject CreateTrailFlash(Transform parentTransform, Vector3 position)
    {
        var FxObj_ = new TrailFlashFxObject();
        if (parentTransform != null)
            FxObj_.GameObject.transform.SetParent(parentTransform);
        // The position is set while the effect is attached, so it is taken in the parent's space.
        FxObj_.GameObject.transform.localPosition = position;
        // Detaching keeps the world position just computed, but the flash no longer follows the
        // parent afterwards.
        FxObj_.GameObject.transform.SetParent(null);
        // The flash starts at zero scale, so it is invisible until OnUpdate resizes it.
        FxObj_.GameObject.transform.localScale = GuiLib.RenderHelper.FloatToScale(0f);
        FxObj_.GameObject.transform.localRotation = Quaternion.identity;
        return FxObj_;
    }
}

namespace MosaicStateLib
{
    /***
     * F3DFxObject
     * **/
    public class F3DFxObject : StateMachineDataLib.IFxObject
    {
        public readonly GameObject GameObject;

        /// <summary>
        /// The prefab must carry an IF3DMono component, otherwise construction throws. The
        /// component is told it was spawned as soon as the object exists.
        /// </summary>
        public F3DFxObject(string prefab)
        {
            GameObject = GuiLib.RenderHelper.CreateGameObject(prefab);

            var com = GameObject.GetComponent<IF3DMono>();
            if (com == null)
                throw new Exception(string.Format("Prefab {0} has no component IF3DMono", Helper.Envelope(prefab)));

            com.OnSpawned();
        }

        /// <summary>
        /// OnDespawned runs before the GameObject is destroyed, because the component cannot be
        /// reached afterwards. A missing component throws, and then nothing is destroyed.
        /// </summary>
        public void Destroy()
        {
            var com = GameObject.GetComponent<IF3DMono>();
            if (com == null)
                throw new Exception(string.Format("Gameobject {0} has no component IF3DMono", Helper.Envelope(GameObject.name)));

            com.OnDespawned();
            GuiLib.RenderHelper.DestroyGameObject(GameObject);
        }
    }

    /***
    * TrailFlashFxObject
    * **/
    public class TrailFlashFxObject : StateMachineDataLib.SimpleFxObject
    {
        private const float Duration = 1.0f;
        private const float MaxScale = 5;

        /// <summary>
        /// Time accumulates the elapsed values passed to OnUpdate. It is measured in the same units
        /// as Duration and is never reset.
        /// </summary>
        private float Time = 0;

        public TrailFlashFxObject()
            : base("Forge3d/TrailFlash")
        {
        }

        public void OnUpdate(float elapse)
        {
            Time += elapse;

            // Within Duration, Time / Duration is passed through Helper.Impulse and then to
            // Helper.Interpolate with 0 and MaxScale. For example, after 0.5 in total the argument
            // is 0.5. Once Time passes Duration, the scale stays at 0.
            float scale = Time > Duration ? 0 : Helper.Interpolate(Helper.Impulse(Time / Duration), 0, MaxScale);
            GameObject.transform.localScale = GuiLib.RenderHelper.FloatToScale(scale);
        }
    }
}
