using UnityEngine;

public static class Intercept
{
    /// <summary>
    /// Angle on the horizontal plane from the forward of from to direction, in degrees: positive
    /// to the right, negative to the left.
    /// </summary>
    public static float DeltaDegrees(Transform from, Vector3 direction)
    {
        Vector3 forward = from.forward;
        forward.y = 0f;
        direction.y = 0f;
        float angle = Vector3.Angle(forward, direction);
        if (Vector3.Cross(forward, direction).y < 0f)
        {
            angle = -angle;
        }
        return angle;
    }

    /// <summary>
    /// Where to aim a shot of shotSpeed (which also carries the shooter's velocity) so it meets a
    /// target moving at constant velocity. With no way to meet, the target's current position.
    /// </summary>
    public static Vector3 FirstOrderIntercept(Vector3 shooterPosition, Vector3 shooterVelocity, float shotSpeed, Vector3 targetPosition, Vector3 targetVelocity)
    {
        Vector3 relativePosition = targetPosition - shooterPosition;
        Vector3 relativeVelocity = targetVelocity - shooterVelocity;
        float time = InterceptTime(shotSpeed, relativePosition, relativeVelocity);
        return targetPosition + relativeVelocity * time;
    }

    /// <summary>
    /// Smallest t >= 0 with |p + v t| = s t, found from (v.v - s^2) t^2 + 2 (p.v) t + p.p = 0;
    /// 0 when there is none.
    /// </summary>
    private static float InterceptTime(float shotSpeed, Vector3 p, Vector3 v)
    {
        float a = Vector3.Dot(v, v) - shotSpeed * shotSpeed;
        float b = 2f * Vector3.Dot(p, v);
        float c = Vector3.Dot(p, p);

        if (Mathf.Abs(a) < 0.001f)
        {
            // The shot is as fast as the target closes on it: the equation is linear.
            if (b == 0f)
            {
                return 0f;
            }
            return Mathf.Max(-c / b, 0f);
        }

        float discriminant = b * b - 4f * a * c;
        if (discriminant < 0f)
        {
            return 0f;
        }

        float root = Mathf.Sqrt(discriminant);
        float t1 = (-b + root) / (2f * a);
        float t2 = (-b - root) / (2f * a);
        if (t1 > 0f && t2 > 0f)
        {
            return Mathf.Min(t1, t2);
        }
        return Mathf.Max(Mathf.Max(t1, t2), 0f);
    }
}
