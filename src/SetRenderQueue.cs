/*
 * Sets the render queue of every renderer on this object and its children to the first m_queues
 * entry, at Awake and again every frame.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour {

	[SerializeField]
	protected int[] m_queues = new int[]{ 3000 };

	protected void Awake () {
		var renderers = GetComponentsInChildren<Renderer>();

		foreach(Renderer rend in renderers)
			rend.material.renderQueue = m_queues[0];
	}

	void Update(){
		var renderers = GetComponentsInChildren<Renderer>();
		
		foreach(Renderer rend in renderers)
			rend.material.renderQueue = m_queues[0];
	}
}
