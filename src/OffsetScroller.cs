/*
 * Scrolls the shared material's main texture sideways without end: x cycles from 0 to 1 at time
 * times scrollSpeed, and y stays at its starting offset.
 */
using UnityEngine;

public class OffsetScroller : MonoBehaviour {
	public Renderer m_Renderer;
	public string sortingLayerName;
	public float scrollSpeed;
	private Vector2 savedOffset;

	void Start() {
		m_Renderer.sortingLayerName = sortingLayerName;
		savedOffset = m_Renderer.sharedMaterial.GetTextureOffset ("_MainTex");
	}

	void Update() {
		float x = Mathf.Repeat (Time.time * scrollSpeed, 1);
		Vector2 offset = new Vector2 (x, savedOffset.y);
		m_Renderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);
	}

}
