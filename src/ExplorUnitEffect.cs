/*
 * Subclass of BattleUnitEffect for exploration that adds no behaviour.
 */
using UnityEngine;

public class ExplorUnitEffect : BattleUnitEffect {
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
