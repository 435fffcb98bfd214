using System;
using UnityEngine;

/// <summary>
/// Shrinks its object away over minLife seconds, then restores the scale (pooled objects are
/// reused), removes itself and calls OnRemoveComplete, or destroys the object when that is not set.
/// </summary>
public class SmoothRemove : MonoBehaviour
{
    public float minLife = 0.5f;
    public Action OnRemoveComplete;

    private float timer = 0f;
    private Vector3 startScale;

    void Start()
    {
        startScale = transform.localScale;
    }

    void Update()
    {
        timer += Time.deltaTime;
        transform.localScale = Vector3.Lerp(startScale, Vector3.zero, timer / minLife);
        if (timer >= minLife)
        {
            transform.localScale = startScale;
            Destroy(this);
            if (OnRemoveComplete != null)
            {
                OnRemoveComplete();
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
