/*
 * A screen-edge radar that runs each frame. For every registered icon it casts a horizontal ray
 * from the camera toward the target and places the icon where that ray leaves the camera's side
 * frustum planes. It hides icons whose targets are on screen, near screen, not visible or beyond
 * MAX_RANGE. It then groups visible icons by edge, so that only the nearest of any overlapping
 * icons keeps overlapClosest, which EdgedarIcon uses to show distance text. Helpers map world
 * points to centered canvas coordinates for other UI.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Edgedar : MonoBehaviour {

    /// <summary>
    /// This is the horizontal distance in world units beyond which an offscreen target's icon is
    /// hidden.
    /// </summary>
    public const float MAX_RANGE = 1500;

    /// <summary>
    /// The ship currently under missile lock; EdgedarIconShip compares its EdgedarTarget with its
    /// own target to show the lock reticule.
    /// </summary>
    public Ship MissileLock
    {
        get
        {
            return missileLock;
        }
        set
        {
            missileLock = value;
        }
    }
    private Canvas canvas;
    private CanvasFader _fader;
    public CanvasFader Fader
    {
        get
        {
            if (_fader == null)
            {
                _fader = GetComponent<CanvasFader>();
            }
            return _fader;
        }
    }
    private RectTransform canvasRect;
    [System.NonSerialized]
    private HashSet<EdgedarIcon> icons = new HashSet<EdgedarIcon>();
    private Camera gameCamera;

    /// <summary>
    /// Per-frame buckets of visible icons by edge index, cleared and refilled on each Update.
    /// </summary>
    private List<EdgedarIcon> left = new List<EdgedarIcon>();
    private List<EdgedarIcon> right = new List<EdgedarIcon>();
    private List<EdgedarIcon> bottom = new List<EdgedarIcon>();
    private List<EdgedarIcon> top = new List<EdgedarIcon>();

    private Ship missileLock;

    private void Awake()
    {
        canvas = GetComponent<Canvas>();
        _fader = GetComponent<CanvasFader>();
        canvasRect = GetComponent<RectTransform>();
        // Player.Instance and its camera controller must already exist when this Awake runs.
        gameCamera = Player.Instance.cameraController.gameCamera;
    }

    /// <summary>
    /// Update positions each icon, buckets the visible ones by edge and resets overlapClosest to
    /// true. CheckEdge then only clears the flag for the losers of each overlap.
    /// </summary>
    private void Update()
    {
        //update position and visibility of icons
        left.Clear();
        right.Clear();
        bottom.Clear();
        top.Clear();
        
        foreach (EdgedarIcon icon in icons)
        {
            PositionIcon(icon);
            if (icon.Visible)
            {
                if (icon.edge == 0)
                {
                    left.Add(icon);
                }
                else if (icon.edge == 1)
                {
                    right.Add(icon);
                }
                else if (icon.edge == 2)
                {
                    bottom.Add(icon);
                }
                else if (icon.edge == 3)
                {
                    top.Add(icon);
                }
            }

            icon.overlapClosest = true;
        }
        
        CheckEdge(left, 0);
        CheckEdge(right, 1);
        CheckEdge(bottom, 2);
        CheckEdge(top, 3);
    }

    private void CheckEdge(List<EdgedarIcon> edgeIcons, int edge)
    {
        // Overlap thresholds are in canvas units: side edges stack icons vertically and compare y,
        // while top and bottom edges compare x.
        const int verti = 25;
        const int horiz = 40;

        for (int k = 0; k < edgeIcons.Count; k++)
        {
            EdgedarIcon icon = edgeIcons[k];

            // Each pair is compared once, and the farther icon of an overlapping pair loses
            // overlapClosest, the later one on a tie. For example, left-edge A at y 100 and 300
            // away and B at y 110 and 200 away differ by 10 < 25, so A loses. An icon can win one
            // pair and still lose another.
            for (int i = k + 1; i < edgeIcons.Count; i++)
            {
                EdgedarIcon otherIcon = edgeIcons[i];

                if (edge == 0 || edge == 1)
                {
                    if (Mathf.Abs(icon.RectTransform.anchoredPosition.y - otherIcon.RectTransform.anchoredPosition.y) < verti)
                    {
                        if (otherIcon.dist < icon.dist)
                        {
                            icon.overlapClosest = false;
                        }
                        else
                        {
                            otherIcon.overlapClosest = false;
                        }
                    }
                }
                else if(Mathf.Abs(icon.RectTransform.anchoredPosition.x - otherIcon.RectTransform.anchoredPosition.x) < horiz)
                {
                    if (otherIcon.dist < icon.dist)
                    {
                        icon.overlapClosest = false;
                    }
                    else
                    {
                        otherIcon.overlapClosest = false;
                    }
                }
            }
        }
    }

    public EdgedarIcon RegisterEdgedarTarget(EdgedarTarget target)
    {
        EdgedarIcon icon = Instantiate(target.edgedarPrefab);
        // Only the parent is set here; the position is assigned by PositionIcon each Update.
        icon.transform.SetParent(canvas.transform, true);
        icon.edgedar = this;
        icons.Add(icon);
        return icon;
    }

    public void PositionIcon(EdgedarIcon icon)
    {
        // Returns early for a destroyed icon (Unity null) or a missing target, which leaves its
        // edge, dist and Visible unchanged.
        if (icon == null || icon.target == null)
        {
            return;
        }
        
        Vector3 targetPos = icon.target.transform.position;
        // Both positions are flattened to y = 0, so dist and the ray lie in the horizontal plane.
        targetPos.y = 0;
        Vector3 camPos = gameCamera.transform.position;
        camPos.y = 0;

        float distance = Vector3.Distance(targetPos, camPos);
        icon.dist = distance;

        // find closest plane ray intersections
        Plane[] frustumPlanes = GeometryUtility.CalculateFrustumPlanes(gameCamera);
        // Ray normalizes its direction, so Raycast hit distances use the same units as distance.
        Ray ray = new Ray(camPos, targetPos - camPos);

        Vector3 intersection = Vector3.zero;
        float closestDist = Mathf.Infinity;
        // whether we are offscreen or not
        bool offscreen = false;
        bool nearscreen = false;
        int edge = 0;

        // Only planes 0 to 3 are tested, which are left, right, bottom and top in Unity's order,
        // and the plane's index becomes the edge. A hit counts only if it is the nearest so far
        // and comes before the target, which means the line to the target leaves the view through
        // that plane.
        for (int i = 0; i < 4; i++)
        {
            Plane p = frustumPlanes[i];
            float hitdist;
            if (p.Raycast(ray, out hitdist))
            {
                if (hitdist < closestDist)
                {
                    if (distance > hitdist)
                    {
                        intersection = ray.GetPoint(hitdist);
                        closestDist = hitdist;
                        edge = i;
                        offscreen = true;

                        // A target within 10 units past its exit point counts as near screen: an
                        // exit at 495 with the target at 500 gives 505 > 500.
                        if (hitdist + 10 > distance)
                        {
                            nearscreen = true;
                        }
                    }
                }
            }
        }
        
        icon.edge = edge;

        if (icon.target.visualCollider != null)
        {
            // With a visual collider, nearscreen is replaced by whether a box at its center with
            // half its size intersects the frustum.
            Bounds b = new Bounds(icon.target.visualCollider.bounds.center, icon.target.visualCollider.bounds.size * 0.5f);
            nearscreen = GeometryUtility.TestPlanesAABB(frustumPlanes, b);
        }
        icon.offscreen = offscreen;
        icon.nearscreen = nearscreen;

        Vector2 viewportPos;

        // An icon is shown only when its target is offscreen, not near screen, visible and closer
        // than MAX_RANGE; the position is updated even when hidden.
        if (offscreen)
        {
            viewportPos = gameCamera.WorldToViewportPoint(intersection);
            if (nearscreen)
            {
                icon.Visible = false;
            }
            else if (icon.target.IsVisible)
            {
                if (distance < MAX_RANGE)
                {
                    icon.Visible = true;
                }
                else
                {
                    icon.Visible = false;
                }
            }
            else
            {
                icon.Visible = false;
            }
        }
        else
        {
            viewportPos = gameCamera.WorldToViewportPoint(targetPos);
            icon.Visible = false;
        }

        // The offset runs from plus half to minus half the icon size across the viewport. For a
        // 1920-wide canvas and a 64-wide icon, viewport x 0 gives -960 + 32 = -928, which places a
        // centered icon fully inside the left edge.
        float dirOffX = Mathf.Lerp(icon.RectTransform.rect.width / 2, -icon.RectTransform.rect.width / 2, viewportPos.x);
        float dirOffY = Mathf.Lerp(icon.RectTransform.rect.height / 2, -icon.RectTransform.rect.height / 2, viewportPos.y);

        Vector2 screenPos = new Vector2(
            viewportPos.x * canvasRect.sizeDelta.x - canvasRect.sizeDelta.x * 0.5f + dirOffX,
            viewportPos.y * canvasRect.sizeDelta.y - canvasRect.sizeDelta.y * 0.5f + dirOffY);

        icon.RectTransform.anchoredPosition = screenPos;
    }

    public Vector2 GetScreenPos(Vector3 worldPos)
    {
        // Maps viewport 0..1 to canvas units centered on 0, without the inward inset that
        // PositionIcon adds.
        Vector2 viewportPos = gameCamera.WorldToViewportPoint(worldPos);

        Vector2 screenPos = new Vector2(
            viewportPos.x * canvasRect.sizeDelta.x - canvasRect.sizeDelta.x * 0.5f,
            viewportPos.y * canvasRect.sizeDelta.y - canvasRect.sizeDelta.y * 0.5f);

        return screenPos;
    }

    public float GetReticuleSize(Vector3 target, float radius)
    {
        Vector2 viewportPos = gameCamera.WorldToViewportPoint(target);

        Vector2 screenPos = new Vector2(
            viewportPos.x * canvasRect.sizeDelta.x - canvasRect.sizeDelta.x * 0.5f,
            viewportPos.y * canvasRect.sizeDelta.y - canvasRect.sizeDelta.y * 0.5f);

        // Projects a point offset by radius along world x and returns the horizontal canvas
        // distance; viewport x 0.50 and 0.55 on a 1920 canvas give 96.
        viewportPos = gameCamera.WorldToViewportPoint(new Vector3(target.x + radius, target.y, target.z));

        Vector2 screenPos2 = new Vector2(
            viewportPos.x * canvasRect.sizeDelta.x - canvasRect.sizeDelta.x * 0.5f,
            viewportPos.y * canvasRect.sizeDelta.y - canvasRect.sizeDelta.y * 0.5f);

        return Mathf.Abs(screenPos.x - screenPos2.x);
    }
}
