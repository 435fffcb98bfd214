/*
 * Shows one ship grid hex and fades its outline, glow and fill tints. Setting Outline, Glow or
 * Fill to a new color takes the material's current tint as the start, stores the target and
 * restarts that channel's timer. Update blends each channel over TRANSITION seconds of unscaled
 * time, so fades still run when the game's time scale is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShipGridCell : MonoBehaviour, IHexCell
{
    public Renderer outline;
    public Renderer glow;
    public Renderer fill;

    public Canvas debugCanvas;
    public Text debugText;


    #region IHexCell
    public HexCoordinates Coordinates { get; set; }
    #endregion

    const float TRANSITION = 0.3f;

    private bool _visible = false;
    public bool Visible
    {
        get { return _visible; }
        set
        {
            _visible = value;
        }
    }

    private Color glowTarget = Color.clear;
    private Color glowCurrent = Color.clear;
    public float outlineTimer;
    private float glowTimer;
    public Color Glow
    {
        set
        {
            // An unchanged target leaves a running fade alone.
            if (glowTarget.Equals(value) == false)
            {
                glowTimer = 0f;
                // Reading the live tint lets an interrupted fade continue from the color already
                // on screen.
                glowCurrent = glow.material.GetColor("_TintColor");
                glowTarget = value;
            }
        }
    }

    public Color outlineTarget = Color.clear;
    public Color outlineCurrent = Color.clear;
    public Color Outline
    {
        set
        {
            if (outlineTarget.Equals(value) == false)
            {
                outlineTimer = 0f;
                outlineCurrent = outline.material.GetColor("_TintColor");
                outlineTarget = value;
            }
        }
    }

    private Color fillTarget = Color.clear;
    private Color fillCurrent = Color.clear;
    private float fillTimer;
    public Color Fill
    {
        set
        {
            if (fillTarget.Equals(value) == false)
            {
                fillTimer = 0f;
                fillCurrent = fill.material.GetColor("_TintColor");
                fillTarget = value;
            }
        }
    }
    
    private void Awake()
    {
        if(debugCanvas == null)
        {
            debugCanvas = GetComponentInChildren<Canvas>();
        }

        if(debugText == null)
        {
            debugText = GetComponentInChildren<Text>();
        }

        // Renderer.material gives each cell its own material copy; these initial clear tints match
        // the stored current colors.
        outline.material.SetColor("_TintColor", outlineCurrent);
        glow.material.SetColor("_TintColor", glowCurrent);
        fill.material.SetColor("_TintColor", fillCurrent);
    }

    void Update()
    {
        if (outlineTimer < 1f)
        {
            // With TRANSITION at 0.3, each frame at 60 fps adds about 0.056, so a fade takes about
            // 18 frames.
            outlineTimer += Time.unscaledDeltaTime / TRANSITION;
            if (outlineTimer > 1f)
            {
                outlineTimer = 1f;
                // At the end the start color becomes the target, so later frames and the next fade
                // begin from it.
                outlineCurrent = outlineTarget;
            }
            outline.material.SetColor("_TintColor", Color.Lerp(outlineCurrent, outlineTarget, outlineTimer));
        }

        if (glowTimer < 1f)
        {
            glowTimer += Time.unscaledDeltaTime / TRANSITION;
            if (glowTimer > 1f)
            {
                glowTimer = 1f;
                glowCurrent = glowTarget;
            }
            glow.material.SetColor("_TintColor", Color.Lerp(glowCurrent, glowTarget, glowTimer));
        }

        if (fillTimer < 1f)
        {
            fillTimer += Time.unscaledDeltaTime / TRANSITION;
            if (fillTimer > 1f)
            {
                fillTimer = 1f;
                fillCurrent = fillTarget;
            }
            fill.material.SetColor("_TintColor", Color.Lerp(fillCurrent, fillTarget, fillTimer));
        }
    }
}
