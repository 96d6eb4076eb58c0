/*
 * Sets a render queue on this object's renderer and, if recursionChildren is set, on every child
 * renderer, including inactive ones. It runs in edit mode and on every Update. In play mode it
 * writes the per-renderer material; in the editor it writes the shared material.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SZUIRenderQueue : MonoBehaviour {

	public bool recursionChildren;
	public bool runOnlyOnce;
	public int renderQueue = 3000;
	
	// Use this for initialization
	void Start () {
		setQueue ();
	}
	
	// Update is called once per frame
	void Update () {
		setQueue ();
	}
	
	void setQueue()
	{
		if(Application.isPlaying)
		{
			// At runtime Renderer.material gives this renderer its own material instance, so the
			// shared asset keeps its queue.
			if(renderer != null && renderer.material != null)
			{
				renderer.material.renderQueue = renderQueue;
			}
		}
		else if(renderer != null && renderer.sharedMaterial != null)
		{
			renderer.sharedMaterial.renderQueue = renderQueue;
		}
		
		if(recursionChildren)
		{
			// GetComponentsInChildren also returns this object's own renderer, so that one is set
			// again here.
			Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
			foreach(Renderer child in renderers)
			{
				if(Application.isPlaying)
				{
					if(child.material != null)
					{
						child.material.renderQueue = renderQueue;
					}
				}
				else if(child.sharedMaterial != null)
				{
					child.sharedMaterial.renderQueue = renderQueue;
				}
			}
		}
		
		// The component disables itself only in play mode; in the editor it keeps running.
		if(runOnlyOnce && Application.isPlaying)
		{
			enabled = false;
		}
	}
}
