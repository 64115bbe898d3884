using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// VFXSorter립니다.
/// 정렬 순서를 변경합니다.
/// </summary>
[ExecuteInEditMode]
public class VFXSorter : MonoBehaviour
{
    public int sortingOrder;
    public string sortingLayer = "Default";

    private readonly List<Renderer> _allRenderers = new List<Renderer>();

    #region MonoBehaviour

    private void Awake()
    {
        // Get The Particle System And Children With Renderers
        GetAllRenderers();

        // Set The Variables From This Instance In The Inspector
        SetRenderingLayerProperties();
    }

    #endregion

    /// <summary>
    /// Setting all the renderers to the variables chosen from the editor
    /// </summary>
    private void SetRenderingLayerProperties()
    {
        foreach (Renderer r in _allRenderers)
        {
            r.sortingLayerName = sortingLayer;
            r.sortingOrder = sortingOrder;
        }
    }

    /// <summary>
    /// Fill the list with all the renderers in the gameobject
    /// </summary>
    private void GetAllRenderers()
    {
        ParticleSystem parentPS = GetComponent<ParticleSystem>();
        ParticleSystem[] childrenPS = GetComponentsInChildren<ParticleSystem>();

        // If parent system, add to list
        if (parentPS != null)
            _allRenderers.Add(gameObject.GetComponent<Renderer>());

        // Add All Children Renderers
        foreach (ParticleSystem ps in childrenPS)
        {
            _allRenderers.Add(ps.GetComponent<Renderer>());
        }
    }
}
