/*
 * Shows a paged help panel whose pages and dot indicators are built for each HelpPageSet index
 * from children named "Page_" and "PageDot_" plus the index, and each page is given fixed
 * localized text keys. The arrows and dots change CurrentPageIndex, and Refresh then shows only
 * that page, marks its dot and eases CurrentPageFloat toward it. Visibility fades through
 * VisibleValue, which is applied as canvas-group alpha in OnUpdate, so Show and Hide take effect
 * only while OnUpdate is ticked. SetListener wires all clicks, and OK is forwarded to the
 * listener.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using System;
using UnityEngine;
using UnityEngine.Events;
using UtilsLib;

namespace StateMachineDataLib
{
  public class HelpPanelGui
  {
    private readonly IGameObjectGui Base;
    private readonly ILocalizer Localizer;
    /// <summary>
    /// Starts hidden; Show and Hide only move its target, and the fade itself advances in OnUpdate.
    /// </summary>
    private readonly MoveableBool VisibleValue = new MoveableBool(false);
    private readonly IGameObjectGui InfoPanel;
    private readonly ITooltipButtonGui LeftButton;
    private readonly ITooltipButtonGui RightButton;
    private readonly IGameObjectGui CaptionFrame;
    private readonly ITextGui Caption;
    private readonly IButtonGui OkButton;
    private readonly Array1<HelpPageSet, PageGui> PageGui;
    private readonly Array1<HelpPageSet, PageDotGui> PageDot;
    /// <summary>
    /// Float mirror of the page index, starting at 1 to match the first page and eased toward each
    /// newly selected page.
    /// </summary>
    private readonly MoveableFloat CurrentPageFloat = new MoveableFloat(1f);
    /// <summary>
    /// Pages are 1-based, so index 1 is the first page.
    /// </summary>
    private Index1<HelpPageSet> CurrentPageIndex = new Index1<HelpPageSet>(1);

    private HelpPanelGui(
      IStateMachineGf stateMachineGf,
      GameObject gameObject,
      ILocalizer localizer)
    {
      this.Base = stateMachineGf.CreateGameObjectGui(gameObject);
      this.Localizer = localizer;
      this.InfoPanel = stateMachineGf.CreateGameObjectGui(this.Base.GetChild("InfoPanel"));
      this.LeftButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipHelpLeftArrow, this.InfoPanel.GetChild("LeftButton"));
      this.RightButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipHelpRightArrow, this.InfoPanel.GetChild("RightButton"));
      this.CaptionFrame = stateMachineGf.CreateTextGui(this.InfoPanel.GetChild("CaptionFrame"));
      this.Caption = stateMachineGf.CreateTextGui(this.CaptionFrame.GetChild("Caption"));
      this.OkButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Ok, this.InfoPanel.GetChild("OkButton"));
      this.PageDot = new Array1<HelpPageSet, PageDotGui>(SetInfoHelper.HelpPageSet);
      // Child names are built from the index's ToString, so the scene objects must follow that
      // naming.
      foreach (Index1<HelpPageSet> traverseIndex in this.PageDot.TraverseIndex())
        this.PageDot[traverseIndex] = new PageDotGui(stateMachineGf, this.InfoPanel.GetChild("PageDot_" + traverseIndex.ToString()));
      this.PageGui = new Array1<HelpPageSet, PageGui>(SetInfoHelper.HelpPageSet);
      foreach (Index1<HelpPageSet> traverseIndex in this.PageGui.TraverseIndex())
        this.PageGui[traverseIndex] = new PageGui(stateMachineGf, localizer, this.InfoPanel.GetChild("Page_" + traverseIndex.ToString()));
      // These lines need pages 1 through 7 to exist in HelpPageSet; each page fills between one
      // and four text slots.
      PageGui pageGui1 = this.PageGui[new Index1<HelpPageSet>(1)];
      pageGui1.SetPanelText(1, LocalizedTextType.Instruction1Text1);
      pageGui1.SetPanelText(2, LocalizedTextType.Instruction1Text2);
      pageGui1.SetPanelText(3, LocalizedTextType.Instruction1Text3);
      PageGui pageGui2 = this.PageGui[new Index1<HelpPageSet>(2)];
      pageGui2.SetPanelText(1, LocalizedTextType.Instruction2Text1);
      pageGui2.SetPanelText(2, LocalizedTextType.Instruction2Text2);
      pageGui2.SetPanelText(3, LocalizedTextType.Instruction2Text3);
      pageGui2.SetPanelText(4, LocalizedTextType.Instruction2Text4);
      PageGui pageGui3 = this.PageGui[new Index1<HelpPageSet>(3)];
      pageGui3.SetPanelText(1, LocalizedTextType.Instruction3Text1);
      pageGui3.SetPanelText(2, LocalizedTextType.Instruction3Text2);
      PageGui pageGui4 = this.PageGui[new Index1<HelpPageSet>(4)];
      pageGui4.SetPanelText(1, LocalizedTextType.Instruction4Text1);
      pageGui4.SetPanelText(2, LocalizedTextType.Instruction4Text2);
      pageGui4.SetPanelText(3, LocalizedTextType.Instruction4Text3);
      pageGui4.SetPanelText(4, LocalizedTextType.Instruction4Text4);
      PageGui pageGui5 = this.PageGui[new Index1<HelpPageSet>(5)];
      pageGui5.SetPanelText(1, LocalizedTextType.Instruction5Text1);
      PageGui pageGui6 = this.PageGui[new Index1<HelpPageSet>(6)];
      pageGui6.SetPanelText(1, LocalizedTextType.Instruction6Text1);
      pageGui6.SetPanelText(2, LocalizedTextType.Instruction6Text2);
      pageGui6.SetPanelText(3, LocalizedTextType.Instruction6Text3);
      pageGui6.SetPanelText(4, LocalizedTextType.Instruction6Text4);
      PageGui pageGui7 = this.PageGui[new Index1<HelpPageSet>(7)];
      pageGui7.SetPanelText(1, LocalizedTextType.Instruction7Text1);
      pageGui7.SetPanelText(2, LocalizedTextType.Instruction7Text2);
      this.VisibleValue.SetSpeed(3f);
      // Refreshing here means only page 1 is visible and dot 1 is marked before the first Show.
      this.Refresh();
    }

    public static HelpPanelGui Find(IStateMachineGf stateMachineGf, ILocalizer localizer)
    {
      GameObject gameObject = RenderHelper.Find("HelpPanelGui");
      return new HelpPanelGui(stateMachineGf, gameObject, localizer);
    }

    public void RefreshLocalization()
    {
      this.Caption.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.HelpMenuCaption));
      // Each page re-fetches its own texts through the localizer it was given.
      foreach (PageGui pageGui in this.PageGui)
        pageGui.RefreshLocalization();
    }

    public void SetListener(IListener listener)
    {
      this.LeftButton.SetClickAction(new UnityAction(this.OnLeftButtonClick), SoundType.FallingCategoryPanelSoundVolume);
      this.RightButton.SetClickAction(new UnityAction(this.OnRightButtonClick), SoundType.FallingCategoryPanelSoundVolume);
      this.OkButton.SetClickAction(new UnityAction(listener.OnHelpOkButtonClick), SoundType.FallingCategoryPanelSoundVolume);
      foreach (ObjectSetIndexPair<Index1<HelpPageSet>, PageDotGui> objectSetIndexPair in ArrayHelper.TraverseWithSetIndex<Index1<HelpPageSet>, PageDotGui>((IArray<Index1<HelpPageSet>, PageDotGui>) this.PageDot))
      {
        // The index is copied to a local on each pass so every lambda captures its own dot's
        // index.
        Index1<HelpPageSet> index = objectSetIndexPair.Index;
        objectSetIndexPair.Object.SetClickAction(new UnityAction(() => this.OnDotButtonClick(index)), SoundType.FallingCategoryPanelSoundVolume);
      }
    }

    public void OnUpdate(float elapse)
    {
      this.VisibleValue.OnUpdate(elapse);
      this.CurrentPageFloat.OnUpdate(elapse);
      this.LeftButton.OnUpdate(elapse);
      this.RightButton.OnUpdate(elapse);
      this.OkButton.OnUpdate(elapse);
      foreach (PageDotGui pageDotGui in this.PageDot)
        pageDotGui.OnUpdate(elapse);
      foreach (PageGui pageGui in this.PageGui)
        pageGui.OnUpdate(elapse);
      // Alpha follows the fade, and InfoPanel is deactivated only once the fade reaches zero, so
      // it stays active during fade-out.
      this.Base.SetCanvasGroupAlpha(this.VisibleValue.ValueFloat);
      this.InfoPanel.SetActive(this.VisibleValue.NoZero());
    }

    public void Show() => this.VisibleValue.Set(true);

    public void Hide() => this.VisibleValue.Set(false);

    public void OnLeftButtonClick()
    {
      // Clamped at the first page, where a click does nothing; for example, from page 3 it moves
      // to page 2.
      if (!CompareHelper.Greater<Index1<HelpPageSet>, Index1<HelpPageSet>>(this.CurrentPageIndex, this.PageGui.SetInfo.MinIndex))
        return;
      this.CurrentPageIndex = this.CurrentPageIndex.Plus(-1);
      this.Refresh();
    }

    public void OnRightButtonClick()
    {
      // Clamped at the last page; otherwise it moves forward one page.
      if (!CompareHelper.Less<Index1<HelpPageSet>, Index1<HelpPageSet>>(this.CurrentPageIndex, this.PageGui.SetInfo.MaxIndex))
        return;
      this.CurrentPageIndex = this.CurrentPageIndex.Plus(1);
      this.Refresh();
    }

    /// <summary>
    /// No range check is made here; the index comes from the dot wiring in SetListener.
    /// </summary>
    public void OnDotButtonClick(Index1<HelpPageSet> index)
    {
      this.CurrentPageIndex = index;
      this.Refresh();
    }

    public void Refresh()
    {
      foreach (ObjectSetIndexPair<Index1<HelpPageSet>, PageGui> objectSetIndexPair in ArrayHelper.TraverseWithSetIndex<Index1<HelpPageSet>, PageGui>((IArray<Index1<HelpPageSet>, PageGui>) this.PageGui))
        objectSetIndexPair.Object.SetVisible(objectSetIndexPair.Index == this.CurrentPageIndex);
      foreach (ObjectSetIndexPair<Index1<HelpPageSet>, PageDotGui> objectSetIndexPair in ArrayHelper.TraverseWithSetIndex<Index1<HelpPageSet>, PageDotGui>((IArray<Index1<HelpPageSet>, PageDotGui>) this.PageDot))
        objectSetIndexPair.Object.SetCurrent(objectSetIndexPair.Index == this.CurrentPageIndex);
      // Eases the float to the new page over a constant time of 1 along a cosine phase curve.
      this.CurrentPageFloat.MoveToWithConstTime((float) this.CurrentPageIndex.Value, 1f, (Func<float, float>) (phase => Helper.Cos(phase)), false);
    }

    /// <summary>
    /// The arrow panel is hidden while the panel is hidden or already at the first page, and the
    /// right-arrow check mirrors this for the last page.
    /// </summary>
    private bool LeftArrowPanelVisible() => this.VisibleValue.ValueBool && CompareHelper.NotEqual<Index1<HelpPageSet>, Index1<HelpPageSet>>(this.CurrentPageIndex, this.PageGui.SetInfo.MinIndex);

    private bool RightArrowPanelVisible() => this.VisibleValue.ValueBool && CompareHelper.NotEqual<Index1<HelpPageSet>, Index1<HelpPageSet>>(this.CurrentPageIndex, this.PageGui.SetInfo.MaxIndex);

    public interface IListener
    {
      void OnHelpOkButtonClick();
    }
  }
}
