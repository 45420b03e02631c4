/*
 * One grid cell: it records the objects standing on it, the field skills laid on it, and a stack
 * of highlight masks in skillrangeobj whose last entry is meant to be visible. Masks are child
 * objects found by name and switched through their Animator's show bool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PLPEntityBattle;

public class BattleFieldFrag : MonoBehaviour {
	public bool Walkable;
	public Vector3 WorldPos;
	public int X;
	public int Y;
	public int G;
	public int H;
	public List<GameObject> objs = new List<GameObject>();
	public List<BattleUnitSkillFieldBase> fieldSkill = new List<BattleUnitSkillFieldBase>();
	public List<Transform> skillrangeobj;
	public int showti;
	public int Nature;
	public BattleFieldFrag Parent;

	
	/// <summary>
	/// Counts down each frame; at -1 it re-shows the top mask and resets to Random.Range(2, 3),
	/// which for ints is always 2, so the check repeats every third frame.
	/// </summary>
	void Update()
	{
		showti = Mathf.Min (20, showti -1);
		if (showti < 0) {
			Animator[] skillrangechild = this.GetComponentsInChildren<Animator>(true);
			for(int ircl =0;ircl<skillrangechild.Length;ircl++) {
				if(skillrangeobj.Contains(skillrangechild[ircl].transform)) {
					if(skillrangeobj[skillrangeobj.Count-1]==skillrangechild[ircl].transform){
							continue;
					}
				}
			}
			if (skillrangeobj.Count >0 && !skillrangeobj[skillrangeobj.Count-1].gameObject.activeSelf)
			{
					skillrangeobj[skillrangeobj.Count-1].gameObject.SetActive(true);
					skillrangeobj[skillrangeobj.Count-1].GetComponent<Animator>().Play("show");
			}
			showti = Random.Range(2,3);
		}
		
	}

	public int F
	{
		get	{ return G+H;}
	}
	
	public void Init(bool walkable, Vector3 pos, int x,int y)
	{
		Walkable = walkable;
		WorldPos = pos;
		X = x;
		Y = y;
	}
 	public void ClearData()
	{

		// Occupants are destroyed, not just forgotten, so clearing a cell removes the units
		// standing on it.
		foreach(GameObject o in objs)
		{
			Destroy(o);
		}
		objs = new List<GameObject>();

		for (int i = 0;i<fieldSkill.Count;i++) {
			fieldSkill[i].SkillEnd();
		}
		fieldSkill.Clear();

		for (int i = 0; i<skillrangeobj.Count; i++) {
			skillrangeobj[i].GetComponent<Animator>().SetBool("show",false);
			skillrangeobj[i].gameObject.SetActive(false);
		}
		skillrangeobj = new List<Transform>();
	}

	/// <summary>
	/// Requires a child named masktype. The mask is shown unless it is already on top, and is
	/// pushed even when it is, so the stack can hold the same mask twice.
	/// </summary>
	public void SetFieldFragMask(string masktype)
	{
		Transform ani = this.transform.FindChild (masktype);
		if (skillrangeobj.Count > 0) {
			if (skillrangeobj[skillrangeobj.Count-1] != ani ){
				ani.gameObject.SetActive(true);
				ani.GetComponent<Animator>().SetBool("show",true);
			}
		}
		else{
			ani.gameObject.SetActive(true);
			ani.GetComponent<Animator>().SetBool("show",true);
		}
			skillrangeobj.Add(ani);
	}
	/// <summary>
	/// Scans from the top; List.Remove drops the lowest copy of the mask, not necessarily the one
	/// at i. The new top is shown after each removal; isall goes on to further copies.
	/// </summary>
	public void RemoveFieldFragMask(string masktype,bool isall)
	{
		Transform ani = this.transform.FindChild (masktype);
		

		for (int i = skillrangeobj.Count-1; i > -1 ; i--) {
			if(skillrangeobj[i] == ani)
			{
				ani.GetComponent<Animator>().SetBool("show",false);
				skillrangeobj.Remove(ani);
				if(skillrangeobj.Count > 0)
				{
					skillrangeobj[skillrangeobj.Count-1].GetComponent<Animator>().SetBool("show",true);
				}
				if (!isall) {
					break;
				}
			}
		}

	}
	/// <summary>
	/// An existing entry is moved to the top and shown; an absent mask is inserted at the bottom of
	/// the stack, yet it is still activated and shown.
	/// </summary>
	public void KeepOrSetFieldFragMask(string masktype)
	{
		Transform ani = this.transform.FindChild (masktype);
		if (ani == null) { return;}

		for (int i = skillrangeobj.Count-1; i > -1 ; i--) {
			if(skillrangeobj[i] == ani)
			{
				if(i != skillrangeobj.Count-1)
				{
					skillrangeobj.RemoveAt(i);
					skillrangeobj.Add(ani);
					ani.gameObject.SetActive(true);
					ani.GetComponent<Animator>().SetBool("show",true);
				}
				return;
			}
		}
		skillrangeobj.Insert(0,ani);
		ani.gameObject.SetActive(true);
		ani.GetComponent<Animator>().SetBool("show",true);
	}
	public void RemoveFieldFragMask(string masktype)
	{
		RemoveFieldFragMask (masktype, false);
	}
	/// <summary>
	/// Plays only if o is still at the bottom of the stack a frame later.
	/// </summary>
	IEnumerator ShowAnimatorWait(Transform o, string anistr)
	{
		yield return null;
		if (skillrangeobj.Count < 1) {
			yield break;
		}
		if (o != skillrangeobj[0]) {
			yield break;
		}
		o.gameObject.SetActive (true);
		o.GetComponent<Animator>().Play (anistr);
	}
	public void AddObj(GameObject unitobj)
	{
		if (!objs.Contains (unitobj)) {
			objs.Add(unitobj);
		}
	}
	public void RemoveObj(GameObject unitobj)
	{
		if (objs.Contains (unitobj)) {
			objs.Remove(unitobj);
		}
	}
	void OnTriggerEnter(Collider other)
	{

	}

	void OnTriggerStay(Collider other)
	{

	}

	void OnTriggerExit(Collider other)
	{

	}
	/// <summary>
	/// A cell holds at most one field per skill: an older field from the same skillbase is removed
	/// and ended before the new one is added.
	/// </summary>
	public void AddFieldSkill(BattleUnitSkillFieldBase fieldskillbase)
	{
		BattleUnitSkillFieldBase oldbsfb = GetSkillFieldBaseBySkillBase (fieldskillbase.skillbase);
		if (oldbsfb != null) {
			print("shan");
			fieldSkill.Remove(oldbsfb);
			oldbsfb.SkillEnd();
		}
		fieldSkill.Add (fieldskillbase);
	}
	public bool HaveSkill(BattleUnitSkillBase skillbase)
	{
		for (int i = 0; i<fieldSkill.Count; i++) {
			if(fieldSkill[i].skillbase == skillbase)
			{
				return true;
			}
		}
		return false;
	}
	public BattleUnitSkillFieldBase GetSkillFieldBaseBySkillBase(BattleUnitSkillBase skillbase)
	{
		for (int i = 0; i<fieldSkill.Count; i++) {
			if(fieldSkill[i].skillbase == skillbase)
			{
				return fieldSkill[i];
			}
		}
		return null;
	}
	/// <summary>
	/// A cell can be entered exactly when nothing stands on it.
	/// </summary>
	public bool  CanMoveTo(string movingunittag)
	{
		if(objs.Count > 0) { return false;}


		return true;
	}
}
