/*
 * Wraps one result line made of a gem icon inside a frame plus a text label. SetAlpha fades the
 * icon and text together, or hides the text while keeping the icon.
 */
using GuiLib;

using UnityEngine;


namespace MosaicStateLib
{
  public class ResultRecord
  {
    private readonly IGameObjectGui BaseTextGui;
    public readonly IGameObjectGui GemFrame;
    public readonly IImageGui GemIcon;
    public readonly ITextGui Text;

    public ResultRecord (IStateMachineGf stateMachineGf, GameObject gameObject)
    {
      this.BaseTextGui = stateMachineGf.CreateGameObjectGui (gameObject);
      this.GemFrame = stateMachineGf.CreateGameObjectGui (this.BaseTextGui.GetChild ("GemFrame"));
      this.GemIcon = stateMachineGf.CreateImageGui (this.GemFrame.GetChild ("GemIcon"));
      this.Text = stateMachineGf.CreateTextGui (this.BaseTextGui.GetChild ("Text"));
    }

    public void SetText (string text)
    {
      this.Text.SetText (text);
    }

    public void SetAlpha (float alpha, bool showText)
    {
      this.GemIcon.SetCanvasGroupAlpha (alpha);
      // With alpha 0.5 and showText false, the icon gets 0.5 and the text gets 0.
      this.Text.SetCanvasGroupAlpha (showText ? alpha : 0);
    }
  }
}
