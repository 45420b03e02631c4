/*
 * Copies the inspector fog, ambient light and skybox values into RenderSettings at Start, and
 * ExecuteInEditMode makes this run in the editor too. Update repeats the copy only on the Windows
 * editor, so edits show live there.
 */
using UnityEngine;



[ExecuteInEditMode]
public class fog_info : MonoBehaviour {
	public bool fog=false;
	public Color fogColor=Color.white;
	public FogMode fogMode=FogMode.Linear;
	public float fogDensity=1f;
	public float linearFogStart=11.7f;
	public float linearFogEnd=49.1f;
	public Color ambientLight=Color.white;
	public float lightStr=1;
	public Material skyBox;
	void Start () {
		RenderSettings.fog = fog;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogMode = fogMode;
		RenderSettings.fogDensity = fogDensity;
		RenderSettings.fogStartDistance = linearFogStart;
		RenderSettings.fogEndDistance = linearFogEnd;
		// Ambient is the colour scaled by lightStr, so white with 0.5 gives (0.5,0.5,0.5,0.5).
		RenderSettings.ambientLight = ambientLight*lightStr;
		RenderSettings.skybox = skyBox;
	}
	void Update () {
		if (Application.platform == RuntimePlatform.WindowsEditor) {
			RenderSettings.fog = fog;
			RenderSettings.fogColor = fogColor;
			RenderSettings.fogMode = fogMode;
			RenderSettings.fogDensity = fogDensity;
			RenderSettings.fogStartDistance = linearFogStart;
			RenderSettings.fogEndDistance = linearFogEnd;
			RenderSettings.ambientLight = ambientLight*lightStr;
			RenderSettings.skybox = skyBox;
		}
	}
}
