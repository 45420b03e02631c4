/*
 * Scrolls the renderer's main texture offset at speed units per second, wrapped by %1. Using
 * .material gives this renderer its own material copy.
 */
using UnityEngine;

public class FX_UVOffsetMov : MonoBehaviour {
	private Renderer render;
	public Vector2 speed=new Vector2(1f, 1f);


	void Awake () {
		render=GetComponent<Renderer>();
	}
	// Update is called once per frame
	void Update () {
		// For example, speed.x 0.5 at 3 seconds gives 1.5%1 = 0.5. Negative speeds give values in
		// (-1, 0].
		render.material.mainTextureOffset=new Vector2(speed.x*Time.time%1f, speed.y*Time.time%1f);
	}
}
