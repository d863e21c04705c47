/*
 * Runs each camera frame through a material as a full-screen effect, giving its shader the zone's
 * closing time once at startup.
 */
using Core;
using UnityEngine;

public class ZoneHeatDistortion : MonoBehaviour
{
    [SerializeField]
    private Material material;

    private void Start() {
        // Set only here at Start, so this script does not pass later changes of timeToClose to the
        // shader.
        material.SetFloat("_TimeToClose", Singleton<Zone>.Instance.timeToClose);
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest) {
        Graphics.Blit(src, dest, material);
    }
}
