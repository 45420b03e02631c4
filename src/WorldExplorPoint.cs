/*
 * Marks one explore location; explorId selects its data, and WorldAreaPoint.Init fills the
 * back-link and data.
 */
using UnityEngine;

public class WorldExplorPoint : MonoBehaviour {

    public WorldAreaPoint worldAreaPoint;
    public PLPExploAreaData explordata;
    public int explorId;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
