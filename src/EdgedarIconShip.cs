/*
 * A ship variant of the edge icon. It fades a lock reticule in while Edgedar's MissileLock ship is
 * this icon's target and out otherwise, moving 2 alpha per second, so 0 to 1 takes 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class EdgedarIconShip : EdgedarIcon {

    public Image lockReticule;

    protected override void Start()
    {
        base.Start();
        Color l = lockReticule.color;
        // The reticule starts fully transparent.
        l.a = 0;
        lockReticule.color = l;
    }

    protected override void Update()
    {
        base.Update();

        if (edgedar == null)
        {
            return;
        }

        Color l = lockReticule.color;
        if (edgedar.MissileLock != null && edgedar.MissileLock.EdgedarTarget == target)
        {
            l.a = Mathf.MoveTowards(l.a, 1, Time.deltaTime * 2);
        }
        else
        {
            l.a = Mathf.MoveTowards(l.a, 0, Time.deltaTime * 2);
        }

        lockReticule.color = l;
    }
}
