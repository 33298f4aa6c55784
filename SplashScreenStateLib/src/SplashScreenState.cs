/*
 * Shows up to five splash images from streaming assets in turn, then switches to the asset bundle
 * loading state. Images load once in the constructor and each is set on a quad scaled to cover the
 * screen. The fade overlay's alpha follows FadeVisible: clearing it reveals an image, and setting
 * it again covers the image. When the fade reports becoming true, the next image is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UtilsLib;
using GuiLib;
using StateMachineDataLib;
using IStateMachineGf = GuiLib.IStateMachineGf;

namespace SplashScreenStateLib
{
    public class SplashScreenState : State
    {
        private const int MaxSplashScreenCount = 5;

        private readonly List<Texture2D> SplashScreenList = new();

        private readonly MoveableBool FadeVisible = new(false);
        private readonly IImageGui SplashScreenFade;
        private readonly GameObject SplashScreenQuad;

        private const int SplashScreenShowTime = 2;
        /// <summary>
        /// Starts at -1 so the first NextSplashScreen call shows index 0.
        /// </summary>
        private int CurrentSplashScreen = -1;

        private float Time;

        public SplashScreenState(StateMachineData stateMachineData, IStateMachine stateMachine) : base(
            stateMachineData, stateMachine)
        {
            SplashScreenQuad = RenderHelper.Find("SplashScreenQuad");
            SplashScreenFade = stateMachine.CreateImageGui(RenderHelper.Find("SplashScreenZtm"));

            // 获取所有的闪屏图片
            LoadAllSplashScreen();
            FadeVisible.SetSpeed(3f);
            FadeVisible.Set(true, true);

            // Runs after the list and both scene objects are ready; if no images were found, this
            // goes straight to the next state.
            NextSplashScreen();
        }


        private void LoadAllSplashScreen()
        {
            LoadAllSplashScreenFromStreamingAssets();
        }


        private void LoadAllSplashScreenFromStreamingAssets()
        {
            foreach (var index in Helper.Traverse(MaxSplashScreenCount))
            {
                var splTexture2D = SplashScreenName(index);
                if (StateMachineData.StreamingAssetsLoader.Exists(splTexture2D))
                {
                    var tex = SomeHelper.LoadTextreFromFile(StateMachineData.StreamingAssetsLoader, splTexture2D);
                    SplashScreenList.Add(tex);
                }
                else
                {
                    // A missing file ends loading, so images after a gap in the numbering are
                    // never loaded.
                    break;
                }
            }
        }

        private string SplashScreenName(int index)
        {
            // Names are one-based: index 0 maps to SplashScreen_1.jpg.
            return $"SplashScreen_{index + 1}.jpg";
        }

        private void SetSplashScreen(Texture2D texture)
        {
            SplashScreenQuad.GetComponent<Renderer>().material.SetTexture("_MainTex", texture);
            var whr = (float)texture.width / texture.height;
            var whrScreen = (float)Screen.width / Screen.height;
            var upScaleRatio = 1f;
            // The quad height stays 1 unless the screen is wider than the image. For example, a
            // 1920x1080 image on a 2560x1080 screen gives 2.370/1.778 ≈ 1.333, so the scale
            // becomes about 2.37 by 1.333 and the width fills the screen.
            if (whrScreen > whr)
            {
                upScaleRatio = whrScreen / whr;
            }

            SplashScreenQuad.transform.localScale = new Vector3(upScaleRatio * whr, upScaleRatio, 1);
        }

        public override void OnUpdate(float elapse)
        {
            FadeVisible.OnUpdate(elapse);
            Time += elapse;
            SplashScreenFade.SetCanvasGroupAlpha(FadeVisible.ValueFloat);
            if (FadeVisible.IsOneVersion.BecomeTrue())
            {
                NextSplashScreen();
            }
            else if (!FadeVisible.ValueBool && Input.GetMouseButtonDown(0) || Time >= SplashScreenShowTime)
            {
                FadeVisible.Set(true);
            }
        }


        private void NextSplashScreen()
        {
            CurrentSplashScreen++;
            if (CurrentSplashScreen >= SplashScreenList.Count)
            {
                SetNextState();
            }
            else
            {
                Time = 0f;
                SetSplashScreen(SplashScreenList[CurrentSplashScreen]);
                FadeVisible.Set(false);
            }
        }


        private void SetNextState()
        {
            StateMachine.SetAssetBundleLoadingState();
        }

        public override InterfacesLib.MusicType GetMusicType()
        {
            return InterfacesLib.MusicType.Null;
        }
    }
}
