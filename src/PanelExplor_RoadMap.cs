/*
 * Builds a scrollable map of exploration floors. Awake clones the floor icon once for each floor
 * on the best path, laid out left to right, and once for each side floor, which it groups into
 * routes found by following teleports to deeper floors. ShowPanel lays the icons out and draws
 * roads once, then RefreshMap shows the floors the player has reached, marks the current one and
 * redraws the roads. ClosePanel plays the hide animation and deactivates the panel 60 frames
 * later. Icons are named after their floor id, and RefreshMap finds them again by that name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
public class PanelExplor_RoadMap : MonoBehaviour {
	public Transform floorIns;
	public Transform roadIns;
	public RectTransform dragArea;
	public bool isShow=false;
	public bool isInit=false;
	/// <summary>
	/// One list per floor index, where list k holds index k+1. It keeps only side floors, not yet
	/// drawn as part of a route; list 0 stays empty.
	/// </summary>
	public List<List<ExplorFloorInfo>> allfloor=new List<List<ExplorFloorInfo>>();
	public List<Transform> allroads=new List<Transform>();
	/// <summary>
	/// One list of icons per map column. Each list is ordered from the lowest row to the highest,
	/// which ReposFloorIcon relies on to spread the icons vertically.
	/// </summary>
	List<List<Transform>> pathedFloor=new List<List<Transform>>();
	void Awake(){
		// Column spacing splits 760 over the best-path length, with a floor of 100. For example, 4
		// floors gives 190 and 10 floors gives 100.
		float offset=Mathf.Max(100f,760f/PLPGameContainer.Instance.bestfloor.Count);
		int roadnum=0;
		float roadoffset=getoffset(roadnum);

		floorIns.name=""+PLPGameContainer.Instance.explorFloorEnter.floorid;
		allfloor.Add(new List<ExplorFloorInfo>());
		pathedFloor.Add(new List<Transform>{floorIns});
		PLPGameContainer.Instance.explorFloorEnter.debugobj=floorIns.gameObject;
		// Fetches floors for index 2 upward and stops at the first index with none. Because list 0
		// was added empty above, each list lands at position index-1.
		for(int i=2;i<100;i++){
			List<ExplorFloorInfo> li=PLPGameContainer.Instance.getfloorbyindex(i);
			if(li.Count<1){
				break;
			}else{
				if(i<=PLPGameContainer.Instance.bestfloor.Count){
					// Drops the best-path floor of this index, so only side floors remain to start
					// routes.
					li.Remove(PLPGameContainer.Instance.bestfloor[i-1]);
				}
			}
			allfloor.Add(li);
		}
		// Best-path icons sit offset*i to the right and stay hidden until reached. The last one
		// shows its boss marker.
		for(int i=1;i<PLPGameContainer.Instance.bestfloor.Count;i++){
			Transform tempF=Instantiate(floorIns);
			tempF.SetParent(floorIns.parent);
			tempF.localPosition=floorIns.localPosition+new Vector3(offset*i, 0f, 0f);
			tempF.localScale = Vector3.one;
			tempF.name=""+PLPGameContainer.Instance.bestfloor[i].floorid;
			tempF.FindChild("Text").GetComponent<Text>().text=PLPGameContainer.Instance.bestfloor[i].sencename;
			PLPGameContainer.Instance.bestfloor[i].debugobj=tempF.gameObject;
			tempF.gameObject.SetActive(false);
			pathedFloor.Add(new List<Transform>{tempF});
			if(i==PLPGameContainer.Instance.bestfloor.Count-1){
				tempF.FindChild("boss").gameObject.SetActive(true);
			}
		}
		// Each side floor still listed starts a route. GetRoadListByEnterFloor removes the deeper
		// floors it follows from later lists, so those are never started again.
		for(int i=0;i<allfloor.Count;i++){
			for(int j=0;j<allfloor[i].Count;j++){	
				List<ExplorFloorInfo> road=GetRoadListByEnterFloor(
					new List<ExplorFloorInfo>{allfloor[i][j]});
				roadnum++;
				roadoffset=getoffset(roadnum);
				for(int k=0;k<road.Count;k++){
					Transform tempF=Instantiate(floorIns);
					tempF.parent=floorIns.parent;
					// The column comes from the floor index and the row from the route number, so
					// a route whose floors span several columns shares one row.
					tempF.localPosition=floorIns.localPosition+new Vector3(offset*(road[k].floorIndex-1), roadoffset, 0f);
						tempF.localScale = Vector3.one;
					tempF.name=""+road[k].floorid;
					tempF.FindChild("Text").GetComponent<Text>().text=road[k].sencename;
					road[k].debugobj=tempF.gameObject;
					tempF.gameObject.SetActive(false);
					// Routes above the best path are appended and routes below are inserted first,
					// which keeps each column list sorted by height.
					if(roadoffset>0){
						pathedFloor[road[k].floorIndex-1].Add(tempF);
					}else{
						pathedFloor[road[k].floorIndex-1].Insert(0, tempF);
					}
					                           
				}
			}
		}
	}
	/// <summary>
	/// Gives route rows 80 apart, alternating above and below. Odd numbers are positive and even
	/// numbers negative, with magnitude 80*ceil((n-0.1)/2). So 1 gives 80, 2 gives -80, 3 gives
	/// 160, 4 gives -160, and 0 gives 0.
	/// </summary>
	float getoffset(int roadindex){
		float roadoffset=80f;
		return roadoffset*(roadindex%2-0.5f)*2f*Mathf.Ceil((roadindex-0.1f)/2f);
	}
	/// <summary>
	/// Depth-first, this appends every floor reachable from the list's last floor by teleports to a
	/// higher index. Each followed floor is removed from allfloor. Because depth strictly
	/// increases, the recursion ends.
	/// </summary>
	List<ExplorFloorInfo> GetRoadListByEnterFloor(List<ExplorFloorInfo> enterlis){
		List<ExplorFloorInfo> finallis=new List<ExplorFloorInfo>();
		finallis.AddRange(enterlis);
		List<ExplorTeleportInfo> tlist=PLPGameContainer.Instance.GetTeleByFloor(enterlis[enterlis.Count-1]);
		for(int i=0;i<tlist.Count;i++){
			if(tlist[i].gotofloor.floorIndex>enterlis[enterlis.Count-1].floorIndex){	
				finallis.Add(tlist[i].gotofloor);
				allfloor[tlist[i].gotofloor.floorIndex-1].Remove(tlist[i].gotofloor);
				finallis=GetRoadListByEnterFloor(finallis);
			}
		}
		return finallis;
	}

    void OpenFloor() {
    }
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Destroys the previous road clones, then draws one road for each teleport leaving a reached
	/// floor toward a deeper floor. It relies on the debugobj icons set in Awake. The road runs at
	/// full length if the destination is reached, and otherwise stops halfway as a stub.
	/// </summary>
	void CreateRoads(){
		for(int i=0;i<allroads.Count;i++){
			Destroy(allroads[i].gameObject);
		}
		allroads=new List<Transform>();
		foreach (ExplorTeleportInfo tele in PLPGameContainer.Instance.teleportRoadList) {
			if(!ExplorSceneManager.Instance.explorArrivefloors.Contains(tele.thisfloor)){
				continue;
			}
			if(tele.gotofloor.floorIndex>tele.thisfloor.floorIndex){
				Transform tempF=Instantiate(roadIns);
				allroads.Add(tempF);
				tempF.parent=roadIns.parent;
					tempF.localScale = Vector3.one;
				Vector3 dd=tele.gotofloor.debugobj.transform.localPosition-tele.thisfloor.debugobj.transform.localPosition;
				tempF.localPosition=tele.thisfloor.debugobj.transform.localPosition;
				tempF.up=dd.normalized;
				if(ExplorSceneManager.Instance.explorArrivefloors.Contains(tele.gotofloor)){
					tempF.GetComponent<RectTransform>().sizeDelta+=new Vector2(0f,dd.magnitude);
				}else{
					tempF.GetComponent<RectTransform>().sizeDelta+=new Vector2(0f,dd.magnitude/2f);
				}
			}                           
		}
	}

	/// <summary>
	/// Only activates icons, it never hides them. The "now" marker is on for the current floor and
	/// off for every other reached floor.
	/// </summary>
	public void RefreshMap(){
		for(int i=0;i<ExplorSceneManager.Instance.explorArrivefloors.Count;i++){
			Transform tempT=floorIns.parent.FindChild(""+ExplorSceneManager.Instance.explorArrivefloors[i].floorid);
			tempT.gameObject.SetActive(true);
			if(ExplorSceneManager.Instance.floorInfo==ExplorSceneManager.Instance.explorArrivefloors[i]){
				tempT.FindChild("now").gameObject.SetActive(true);
			}else{
				tempT.FindChild("now").gameObject.SetActive(false);
			}
		}
		CreateRoads();
	}

	/// <summary>
	/// Spreads each column's icons over 420 units centred on y=0. For 3 icons the spacing is 140,
	/// giving y = -140, 0, 140. It then adds random jitter of up to min(30, half the column
	/// spacing) in x and min(100, half the row spacing) in y. The drag area widens with the
	/// rightmost icon.
	/// </summary>
	public void ReposFloorIcon(){
		float floorOffset=Mathf.Max(100f,760f/PLPGameContainer.Instance.bestfloor.Count);
		float mapWidth=0f;
		for(int ii=0;ii<pathedFloor.Count;ii++){
			float roadoffset=420f/pathedFloor[ii].Count;
			for(int jj=0;jj<pathedFloor[ii].Count;jj++){
				pathedFloor[ii][jj].localPosition=new Vector3(pathedFloor[ii][jj].localPosition.x,
				(jj-(pathedFloor[ii].Count-1f)/2f)*roadoffset,0f);
				pathedFloor[ii][jj].localPosition+=new Vector3(Random.Range(-Mathf.Min(30f,floorOffset/2f), Mathf.Min(30f,floorOffset/2f)),
				Random.Range(-Mathf.Min(100f,roadoffset/2f), Mathf.Min(100f,roadoffset/2f)),0f);
				if(pathedFloor[ii][jj].localPosition.x>mapWidth){
					mapWidth=pathedFloor[ii][jj].localPosition.x;
				}
			}
		}
		dragArea.sizeDelta=new Vector2(851f+(mapWidth-360), dragArea.sizeDelta.y);
	}

	/// <summary>
	/// Does nothing while already shown. Only the first call lays out the icons, and the jitter is
	/// random, so positions stay fixed afterward.
	/// </summary>
	public void ShowPanel(){
		if(isShow){
			return;
		}
		if(!isInit){
			CreateRoads();
			ReposFloorIcon();
			isInit=true;
		}
		isShow=true;
		ExplorUIController.Instance.IsOpenUI=true;
		RefreshMap();
		gameObject.SetActive(true);
		gameObject.GetComponent<Animator>().Play("show");
		// Cancels a pending deactivation from a ClosePanel call made just before.
		StopCoroutine("ClosePanelMov");
	}
	public void ClosePanel(){
		isShow=false;
		ExplorUIController.Instance.IsOpenUI=false;
		gameObject.GetComponent<Animator>().Play("hide");
		// Restarting the coroutine keeps only one deactivation pending.
		StopCoroutine("ClosePanelMov");
		StartCoroutine("ClosePanelMov");
	}
	IEnumerator ClosePanelMov(){
		for(int i=0;i<60;i++){
			yield return null;
		}
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Hides the panel on every level load.
	/// </summary>
	void OnLevelWasLoaded(int level){
		gameObject.SetActive(false);
	}
	
}
