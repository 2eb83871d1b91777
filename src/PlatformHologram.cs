/*
 * Switches all mesh renderers under this hologram, inactive ones included, between a valid and an
 * error material.
 */
using UnityEngine;

public class PlatformHologram : MonoBehaviour
{
    public GameObject landing;
    public GameObject strip;

    public Material goodMaterial;
    public Material errorMaterial;

    private MeshRenderer[] renderers;

    public void Awake()
    {
        renderers = GetComponentsInChildren<MeshRenderer>(true);
    }   
    
    public void setError(bool error)
    {
        foreach (MeshRenderer meshRenderer in renderers)
        {
            // Assigning .material gives each renderer its own material instance.
            meshRenderer.material = error ? errorMaterial : goodMaterial;
        }
    }
}
