using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif

[ExecuteInEditMode]
public class CameraController : MonoBehaviour
{
    public bool IsMapMode { get { return _mapMode; } set {  if (_mapMode != value) {
                _mapMode = value;
                if (value)
                {
                    gameCamElevation = targetElevation;
                    targetElevation = mapCamElevation;
                }
                else
                {
                    mapCamElevation = targetElevation;
                    targetElevation = gameCamElevation;
                }
            }
        } }

    public float Elevation => gameCamera.transform.position.y;

    public float zoomRate;

    public Camera gameCamera, mapCamera;
    public CanvasGroup mapCanvasGroup;

    public float startMapHeight;

    public float minGameElevation, maxGameElevation, minMapElevation, maxMapElevation;
    public float scaleTime = 0.5f;

    public float startGameHeight = 500;

    public float mapFadeInBand = 500;

    RectTransform mapRect;

    float targetElevation;
    float gameCamElevation;
    float mapCamElevation;

    bool _mapMode = false;

    List<Shake> shakers = new List<Shake>();

    // Start is called before the first frame update
    void Start()
    {
        targetElevation = startGameHeight;
        gameCamElevation = targetElevation;
        mapCamElevation = startMapHeight;
        mapCanvasGroup = UIManager.Instance.mapCanvas.GetComponent<CanvasGroup>();
        mapRect = mapCanvasGroup.GetComponent<RectTransform>();
    }

    public void SetMapElevation(float elevation)
    {
        mapCamElevation = elevation;
        if (IsMapMode)
            targetElevation = elevation;
    }

    public void AddShake(Vector3 v)
    {
        v = Vector3.ClampMagnitude(v, 20);
        Shake shake = new Shake();
        shake.vector = v;
        shake.frequency = Random.Range(10f, 15f);
        shake.age = 1;
        shakers.Add(shake);
        Shake shake2 = new Shake();
        shake2.vector = Vector3.Cross(shake.vector, Vector3.up) * 0.25f;
        shake2.frequency = Random.Range(7f, 10f);
        shake2.age = 1;
        shakers.Add(shake2);
    }

    public void OrderedUpdate()
    {
        if (!Application.isPlaying)
        {
            return;
        }
            if (GameWorld.PlayerCoordinates != null)
        {
            Vector3 target = Player.PlayerPosition;
            float targetRatio = targetElevation / gameCamera.transform.position.y;
            float smoothRate = Time.deltaTime / scaleTime;
            float ratio = Mathf.Pow(targetRatio, smoothRate);
            float newHeight = gameCamera.transform.position.y; // desired case
            if (targetRatio > 1) // height is too low
            {
                newHeight = gameCamera.transform.position.y * ratio;
                if (newHeight > targetElevation)
                {
                    newHeight = targetElevation;
                }
            }
            else if (targetRatio < 1) // target height was smaller
            {
                newHeight = gameCamera.transform.position.y * ratio;
                if (newHeight < targetElevation)
                {
                    newHeight = targetElevation;
                }
            }
            if (Mathf.Abs(newHeight - targetElevation) < 1)
            {
                newHeight = targetElevation;
            }
            target.y = newHeight;
            gameCamera.transform.position = target + UpdateShake();
            float mapAspect = mapRect.rect.width / mapRect.rect.height;
            Vector3 pos = GameWorld.PlayerCoordinates.MapCoordinates;
            pos.y = gameCamera.transform.position.y * mapAspect / SuperCoordinates.SECTOR_SIZE;
            mapCamera.transform.position = pos;
            //  this formula sets the transparency of map vs game
            float alpha = Mathf.Clamp((newHeight - (maxGameElevation+25)) / (maxGameElevation + 25 + mapFadeInBand), 0, 1);
            mapCanvasGroup.alpha = alpha;
            if (mapCanvasGroup.alpha == 0)
            {
                mapCanvasGroup.gameObject.SetActive(false);
                mapCamera.gameObject.SetActive(false);
            }
            else
            {
                mapCanvasGroup.gameObject.SetActive(true);
                mapCamera.gameObject.SetActive(true);
            }
        }
    }

    public void Zoom(float amount)
    {
        if (IsMapMode)
        {
            targetElevation *= 1f - (zoomRate * amount * 2);
            targetElevation = Mathf.Clamp(targetElevation, minMapElevation, maxMapElevation);
            mapCamElevation = targetElevation;
        }
        else
        {
            targetElevation *= 1f - (zoomRate * amount);
            targetElevation = Mathf.Clamp(targetElevation, minGameElevation, maxGameElevation);
            gameCamElevation = targetElevation;
        }
    }

    Vector3 UpdateShake()
    {
        Vector3 offset = Vector3.zero;
        for (int i = shakers.Count - 1; i >= 0; i--)
        {
            Shake shake = shakers[i];
            shake.age += Time.deltaTime * shake.frequency;
            shake.vector *= 0.95f;
            offset += shake.vector * (1 - Mathf.PingPong(shake.age,2));
            if (shake.vector.magnitude < 0.0001f)
            {
                shakers.RemoveAt(i);
            }
        }
        return offset;
    }
}

public class Shake
{
    public Vector3 vector;
    public float age;
    public float frequency;
}
