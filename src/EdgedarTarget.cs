using UnityEngine;

/// <summary>
/// Gives its object an edge arrow: on Start it registers with the HUD's Edgedar and becomes the
/// returned icon's target. The arrow shows only once the persistent is discovered.
/// </summary>
public class EdgedarTarget : MonoBehaviour
{
    public EdgedarIcon edgedarPrefab;
    public Collider visualCollider;
    public Color iconColor = Color.white;

    private PersistentObject _persistent;
    public PersistentObject Persistent
    {
        get
        {
            if (_persistent == null)
            {
                _persistent = GetComponent<PersistentObject>();
            }
            return _persistent;
        }
    }

    public bool IsVisible
    {
        get { return Persistent != null && Persistent.discovered; }
    }

    void Start()
    {
        EdgedarIcon icon = UIManager.Instance.edgedar.RegisterEdgedarTarget(this);
        icon.target = this;
    }
}
