/*
 * Blends the skybox, camera far plane, fog distances and fog colour between a deep look and a
 * surface look, using the main camera's height between the down and up transforms. Update calls
 * SetSkybox while the camera is inside that band, or on the frame it leaves it. The values
 * therefore settle at the clamped end and are not recomputed while the camera stays outside.
 */
using UnityEngine;

public class SkyboxManager : MonoBehaviour {

    Transform camTr;
    Camera cam;
    public Transform up, down;
    float blend;
    public Color fogDeep, fogSurface;

    void Start()
    {
        cam = Camera.main;
        camTr = cam.transform;

        SetSkybox();
        Invoke("SetSkybox", 1f);
    }

    float oldPositionY;

    void Update()
    {
        if (camTr.position.y < up.position.y)
        { //Deep
            if (camTr.position.y > down.position.y) //UP
                SetSkybox();
            else if (oldPositionY > down.position.y) //Down
                SetSkybox();
        }
        else if (oldPositionY < up.position.y) //Up
            SetSkybox();

        oldPositionY = camTr.position.y;
    }

    public void SetSkybox()
    {
        // For example, with down at 0, up at 10 and the camera at 5, blend is 0.5. That gives a
        // far plane of 130 and fog from 60 to 105.
        blend = Mathf.Clamp(Mathf.InverseLerp(down.position.y, up.position.y, camTr.position.y), 0f, 1f);

        RenderSettings.skybox.SetFloat("_Blend", blend);
        cam.farClipPlane = 100 + blend * 60;
        RenderSettings.fogStartDistance = 20 + blend * 80;
        RenderSettings.fogEndDistance = 65 + blend * 80;

        RenderSettings.fogColor = Color.Lerp(fogDeep, fogSurface, blend);
    }
}
