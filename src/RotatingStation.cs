/*
 * Spins the station about its up axis. While angular speed is below rotationForce, each frame adds
 * rotationForce × deltaTime of angular velocity, so the station spins up and then hovers near that
 * speed.
 */
using UnityEngine;

public class RotatingStation : MonoBehaviour
{
    public PersistentObject orbitted;
    public float rotationForce;

    private Rigidbody _rigid;

    private Rigidbody Rigid
    {
        get
        {
            if(_rigid == null)
            {
                _rigid = GetComponent<Rigidbody>();
            }
            return _rigid;
        }
    }

    private void Update()
    {
        if (Rigid.angularVelocity.magnitude < rotationForce)
        {
            Vector3 impulse = transform.up * rotationForce * Time.deltaTime;
            Rigid.AddTorque(impulse, ForceMode.VelocityChange);
        }
    }
}
