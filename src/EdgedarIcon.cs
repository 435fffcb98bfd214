using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// An edge icon driven by Edgedar, which writes its position, edge, dist, Visible and
/// overlapClosest each frame. Update shows distance text only on icons that won their overlap, and
/// fades the alpha by visibility. It tints the icon toward the target color and turns the arrow
/// outward from the canvas center. Once the target is gone and the icon has faded out, the icon
/// destroys itself.
/// </summary>
public class EdgedarIcon : MonoBehaviour {

    public Image directional;
    public Image icon;

    public TextMeshProUGUI topText;
    public TextMeshProUGUI bottomText;

    public EdgedarTarget target;

    [System.NonSerialized]
    public Edgedar edgedar;

    public bool Visible { get; set; }

    [System.NonSerialized]
    public bool offscreen;

    [System.NonSerialized]
    public bool nearscreen;

    public float dist;

    public bool overlapClosest;

    public int edge;

    private RectTransform rectTrans;
    public RectTransform RectTransform
    {
        get
        {
            if (rectTrans == null)
            {
                rectTrans = GetComponent<RectTransform>();
            }
            return rectTrans;
        }
    }

    private CanvasGroup canvasGroup;
    private RectTransform directionalRect;

    public bool IsObjective { get; set; }


    private Color currentColor;

    protected virtual void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        directionalRect = directional.GetComponent<RectTransform>();
        currentColor = Color.black;
        // Starting at alpha 0 makes each new icon fade in.
        canvasGroup.alpha = 0;
    }

    protected virtual void Update()
    {
        if (overlapClosest)
        {
            // On the top edge the bottom label is used, so the text sits below the icon rather
            // than past the screen edge.
            if (edge == 3)
            {
                topText.gameObject.SetActive(false);
                bottomText.gameObject.SetActive(true);
            }
            else
            {
                topText.gameObject.SetActive(true);
                bottomText.gameObject.SetActive(false);
            }
        }
        else
        {
            topText.gameObject.SetActive(false);
            bottomText.gameObject.SetActive(false);
        }

        if (edgedar == null || target == null || !target.gameObject.activeInHierarchy)
        {
            Visible = false;
            // Destruction waits until alpha reaches 0; at 2 per second a non-objective icon at
            // 0.18 needs about 0.09 s.
            if (canvasGroup.alpha == 0)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            if (currentColor != target.iconColor)
            {
                // Unity's Color equality is approximate, so these 20% steps per frame eventually
                // count as equal and stop.
                currentColor = Color.Lerp(currentColor, target.iconColor, 0.2f);
                icon.color = currentColor;
                directional.color = currentColor;
            }

            // The angle of the icon from the canvas center, with 0 pointing right: an icon at
            // (-928, 0) gives 180, so the arrow points left.
            float rot = Mathf.Atan2(RectTransform.anchoredPosition.y, RectTransform.anchoredPosition.x) * Mathf.Rad2Deg;
            directionalRect.eulerAngles = new Vector3(0, 0, rot);
        }

        if (!Visible)
        {
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 0, Time.deltaTime * 2);
        }
        else
        {
            if (IsObjective)
            {
                // Objective icons pulse between 0.25 and 1.0, rising for 0.25 s and falling for
                // 0.25 s, while other icons settle at 0.18.
                canvasGroup.alpha = Mathf.PingPong(Time.time * 3, 0.75f) + 0.25f;
            }
            else
            {
                canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 0.18f, Time.deltaTime * 2);
            }

            // The distance is truncated to whole world units.
            topText.text = ((int)dist).ToString();
            bottomText.text = ((int)dist).ToString();
        }
    }
}
