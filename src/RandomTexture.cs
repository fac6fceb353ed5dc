/*
 * Gives the renderer one material chosen at random from materials on Awake; with a null or empty
 * array, the renderer keeps its own material.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class RandomTexture : MonoBehaviour
{
    public Material[] materials;
    public Material appliedMaterial;

    new Renderer renderer;

    void Awake()
    {
        renderer = GetComponent<Renderer>();
        if (materials != null && materials.Length > 0)
        {
            SetMaterial(materials.RandomItem());
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// appliedMaterial always holds the last material passed here, whether it came from Awake or
    /// from another caller.
    /// </summary>
    public void SetMaterial(Material mat)
    {
        appliedMaterial = mat;
        renderer.material = mat;
    }
}
