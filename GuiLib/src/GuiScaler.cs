/*
 * Lays out a RectTransform from inspector pixel values authored for a screen 1080 pixels high.
 * Position, size and font size are multiplied by the screen height over 1080. Layout runs once at
 * Start and again whenever a setter changes position, size or rotation. Update does nothing, so
 * changes in resolution are not tracked.
 */
using UnityEngine;
using UnityEngine.UI;

// Simple fix to resize the GUI to scale with the screen resolution
public class GuiScaler : MonoBehaviour
{
    public const int DefaultWidth = 1960;
    public const int DefaultHeight = 1080;

    public int PositionX;
    public int PositionY;
    public int Width;
    public int Height;
    public int FontSize;

    void Start()
    {
        Rescale();
    }

    void Update()
    {
    }

    void Rescale()
    {
        // Example: on a screen 2160 pixels high the scale is 2, so Width 300 becomes 600 and
        // FontSize 25 becomes 50; fractional font sizes are truncated.
        var scale = GetScale();
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Height * scale);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Width * scale);
        rectTransform.anchoredPosition = new Vector2(PositionX * scale, PositionY * scale);
        var text = gameObject.GetComponent<Text>();
        if (text != null)
        {
            text.fontSize = (int)(FontSize * scale);
        }
    }

    /// <summary>
    /// Pins both anchors to one point and does not rescale.
    /// </summary>
    public void SetAnchor(float anchorX, float anchorY)
    {
        var rectTransform = gameObject.GetComponent<RectTransform>();
        rectTransform.anchorMin = new Vector2(anchorX, anchorY);
        rectTransform.anchorMax = new Vector2(anchorX, anchorY);
    }

    public void SetPosition(float x, float y)
    {
        PositionX = (int)x;
        PositionY = (int)y;
        Rescale();
    }
    public void SetRotation(float angle)
    {
        var rectTransform = gameObject.GetComponent<RectTransform>();
        rectTransform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        Rescale();
    }
    public void SetSize(float width, float height)
    {
        Width = (int)width;
        Height = (int)height;
        Rescale();
    }
        
    public static float GetScale()
    {
        return Screen.height / (float)DefaultHeight;
    }

    public static float GetAspect()
    {
        return Screen.width / (float)Screen.height;
    }

    /// <summary>
    /// Aspect times three quarters: a 16:9 screen gives 1.333.
    /// </summary>
    public static float GetAspectStreatch()
    {
        return GetAspect() / 4 * 3;
    }


    /// <summary>
    /// Screen width in units of a 1080-high screen: a 2560x1080 screen gives 2560.
    /// </summary>
    public static float GetVirtualWidth()
    {
        return Screen.width / GetScale();
    }

    public static float GetVirtualHeight()
    {
        return DefaultHeight;
    }

}
