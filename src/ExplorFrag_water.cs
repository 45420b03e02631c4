/*
 * Scrolls two texture layers on a single water material shared through static fields. The first
 * instance that has renderers supplies the material, and every instance puts it on all its
 * renderers. A static flag lets only one instance per frame move the offsets.
 */
using UnityEngine;

public class ExplorFrag_water : MonoBehaviour {
	public static bool watermov;

	public Vector2 speed=new Vector2(1f,1f);
	public Vector2 speed1=new Vector2(1f,1f);
	private Renderer[] rs;
	public void Awake (){
		rs=gameObject.GetComponentsInChildren<Renderer>();
		if(rs.Length<1){
			// Without renderers the component turns itself off and never touches the material.
			enabled=false;
			return;
		}
		if(rs.Length>0 && metWater==null){
			metWater=rs[0].material;
		}
		if(metWater!=null){
			SetMet(metWater);
		}
	}
	public static Material metWater=null;

	public void SetMet(Material met){
		if(rs.Length<1){
			return;
		}
		for(int i=0;i<rs.Length;i++){
			rs[i].material=metWater;
		}
	}
	void Update () {
		if(watermov){
			return;
		}
		// Time.time%speed.x/speed.x is a 0..1 phase that repeats every speed.x seconds. For
		// example, speed 4 at 10 seconds gives 2/4 = 0.5.
		metWater.mainTextureOffset=new Vector2(Time.time%speed.x/speed.x%1f, Time.time%speed.y/speed.y%1f);
		metWater.SetTextureOffset("_SecTex", new Vector2(Time.time%speed1.x/speed1.x%1f, Time.time%speed1.y/speed1.y%1f));
		watermov=true;
	}
	public void LateUpdate(){
		// Clearing the flag after all Updates lets the first instance updated next frame scroll
		// again.
		if(watermov){
			watermov=false;
		}
	}
}
