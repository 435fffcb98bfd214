// Stand-in for ProFlare (lens-flare renderer asset): holds the flare's global scale; nothing is drawn.
using UnityEngine;

public class ProFlare : MonoBehaviour
{
    public float GlobalScale = 1;
}
