/*
 * Finds the main-menu logo and subtitle objects and keeps their animators. It also swaps in logo
 * and title sprites when matching files exist in the resource loader. Loaded sprites are cached in
 * static fields, so later instances reuse them without reading the files again. If a file is
 * absent, the sprite already set in the scene stays. SetTrigger sends one trigger to both
 * animators together.
 */
using GuiLib;
using UnityEngine;
using StateMachineDataLib;
using DataBaseLib;
using RenderHelper = GuiLib.RenderHelper;
using InterfacesLib;

namespace MainMenuStateLib
{
    public class LogoPersPanelGui
    {
        private readonly GameObject LogoPanel;
        private readonly Animator LogoPanelAnimator;

        private readonly IImageGui LogoText;
        private readonly Animator LogoTextAnimator;
        
        private readonly IResourceLoader ResourceLoader;
        private readonly AssetBundleManager AssetBundleManager;

        /// <summary>
        /// Static, so a sprite loaded by one instance serves every later one. While its file is
        /// missing it stays null, and each new instance checks the file again.
        /// </summary>
        private static Sprite _logoSprite;
        private static Sprite _titleSprite;
        public LogoPersPanelGui(IStateMachineGf stateMachineGf, IResourceLoader resourceLoader, AssetBundleManager assetBundleManager)
        {
            ResourceLoader = resourceLoader;
            AssetBundleManager = assetBundleManager;

            LogoPanel = RenderHelper.Find("LOGO");
            LogoPanelAnimator = LogoPanel.GetComponentRelyable<Animator>();
            LogoText = stateMachineGf.CreateImageGui(RenderHelper.Find("Subtitle"));
            LogoTextAnimator = LogoText.GameObject.GetComponentRelyable<Animator>();


            // Replacement is optional: when no sprite could be loaded, the scene object keeps its
            // own sprite.
            GetSprite(ref _logoSprite, "01_logo.png");
            if(_logoSprite != null)
            {
                var jobGameObject = RenderHelper.Find("MM_Logo");
                jobGameObject.GetComponent<SpriteRenderer>().sprite = _logoSprite;
            }
            
            GetSprite(ref _titleSprite, "01_title.png");
            if (_titleSprite != null)
            {
                var jobGameObject = RenderHelper.Find("Subtitle_theDwarfAndTheTerribleCat");
                jobGameObject.GetComponent<SpriteRenderer>().sprite = _titleSprite;
            }
        }

        /// <summary>
        /// Fills the cached sprite only when it is still null and the file exists; otherwise it
        /// leaves the reference untouched, so callers null-check it afterward.
        /// </summary>
        private void GetSprite(ref Sprite sprite ,string fileName)
        {
            if(sprite != null)
                return;
            
            if (ResourceLoader.Exists(fileName))
            {
                sprite = ResourceLoader.LoadSpriteFromFile(fileName);
            }
        }



        /// <summary>
        /// The same trigger goes to both animators so the logo panel and the subtitle animate in
        /// step.
        /// </summary>
        public void SetTrigger(AnimationTriggerType type)
        {
            LogoPanelAnimator.SetTrigger(type);
            LogoTextAnimator.SetTrigger(type);
        }
    }
}
