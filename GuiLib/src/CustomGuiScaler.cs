using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the scale factor so the reference resolution covers the screen, as GuiHelper maps screen
/// to virtual space: a narrower screen is fitted by height, a wider one by width.
/// </summary>
public class CustomGuiScaler : MonoBehaviour
{
    private CanvasScaler CanvasScaler;
    private Vector2 VirtualResolution;

    public CustomGuiScaler()
    {
    }

    void Start()
    {
        CanvasScaler = GetComponent<CanvasScaler>();
        VirtualResolution = CanvasScaler.referenceResolution;
        // Runs once here so the first frame already uses the right scale.
        Update();
    }

    void Update()
    {
        var screen = new Vector2(Screen.width, Screen.height);

        var actualAspect = screen.x / screen.y;
        var virtualAspect = VirtualResolution.x / VirtualResolution.y;

        var scaleFactor = 1.0f;
        // A narrower screen is fitted by height: with a 1600x900 reference on 1200x1200, 900/1200
        // gives a factor of 1/0.75.
        if (actualAspect < virtualAspect)
        {
            scaleFactor = VirtualResolution.y / screen.y;
        }
        else
        {
            scaleFactor = VirtualResolution.x / screen.x;
        }

        CanvasScaler.scaleFactor = 1 / scaleFactor;
    }
}
