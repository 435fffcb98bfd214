using UnityEngine;

/// <summary>
/// Keeps the environment backdrop under the game camera.
/// </summary>
public class EnvironmentManager : Manager<EnvironmentManager>
{
    public Transform backdrop;

    public void OrderedUpdate()
    {
        Vector3 camera = Player.Instance.cameraController.gameCamera.transform.position;
        backdrop.position = new Vector3(camera.x, backdrop.position.y, camera.z);
    }
}
