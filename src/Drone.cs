/*
 * Each frame turns the heading toward Target's horizontal direction, by at most turnRate degrees a
 * second, then sets the Rigidbody's velocity along forward at speed. With no Target it keeps
 * flying straight, and Recommission clears Target when the drone is reused.
 */
using System;
using UnityEngine;

/// <summary>
/// Flies its Rigidbody forward at speed, turning toward Target at turnRate degrees a second.
/// </summary>
public class Drone : MonoBehaviour, IPoolableComponent
{
    public float speed = 100f;
    public float turnRate = 180f;

    [NonSerialized]
    public Transform Target;

    private Rigidbody _rigid;

    void Awake()
    {
        _rigid = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (Target != null)
        {
            Vector3 toTarget = Target.position - transform.position;
            // Height is dropped so the drone turns only about the vertical axis; a target straight
            // above or below gives a zero vector and no turn.
            toTarget.y = 0f;
            if (toTarget.sqrMagnitude > 0f)
            {
                Vector3 heading = Vector3.RotateTowards(transform.forward, toTarget, turnRate * Mathf.Deg2Rad * Time.deltaTime, 0f);
                transform.rotation = Quaternion.LookRotation(heading);
            }
        }
        _rigid.velocity = transform.forward * speed;
    }

    public void Recommission()
    {
        Target = null;
    }
}
