/*
 * Copies an inspector-set sorting order onto a MeshRenderer, a SkinnedMeshRenderer, or both on the
 * same object. This happens once in Awake, so later changes to sortingOrder have no effect.
 */
using UnityEngine;

namespace GalleNo.SaladManager
{
    public class RenderOrder : MonoBehaviour
    {
        public int sortingOrder = 0;

        MeshRenderer meshRenderer;
        SkinnedMeshRenderer skinMeshRenderer;

        void Awake()
        {
            meshRenderer = this.gameObject.GetComponent<MeshRenderer>();
            skinMeshRenderer = this.gameObject.GetComponent<SkinnedMeshRenderer>();
            if (meshRenderer != null)
                meshRenderer.sortingOrder = sortingOrder;
            if (skinMeshRenderer != null)
                skinMeshRenderer.sortingOrder = sortingOrder;
        }
    }
}
