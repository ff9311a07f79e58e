/*
 * Raises the draw order of this object's renderers at start: the root gets order 10. Then each
 * renderer from GetComponentsInChildren gets order 11, 12 and so on, with a matching
 * sortingLayerID. That list includes the root's own renderer, so the root's first values are
 * overwritten.
 */
using UnityEngine;

public class CParticleOrder : MonoBehaviour {

    void Start()
    {
        if (transform.renderer != null)
        {
            transform.renderer.sortingOrder = 10;
            transform.renderer.sortingLayerID = 5;
        }
        Renderer[] childrenRenderers = transform.GetComponentsInChildren<Renderer>();

        for (int i = 0; i < childrenRenderers.Length; ++i)
        {
            childrenRenderers[i].renderer.sortingOrder = i + 1 + 10;
            childrenRenderers[i].renderer.sortingLayerID = i + 1 + 5;
        }
    }
}
