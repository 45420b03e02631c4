/*
 * Links a world-map area object to its explore points. Init, which Awake does not call, loads the
 * area data for worldAreaId. It then accepts each direct child that has a WorldExplorPoint, whose
 * explorId appears in the area's ExplorAreaList and which has explore-area data. Each accepted
 * point gets a back-link and its data, that data's WorldAreaData is set to this area, and the
 * point is renamed (id 12 becomes explorId12). It is then registered in
 * WorldSceneManager.Instance.explorPoint.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldAreaPoint : MonoBehaviour {

    public int worldAreaId;
    public PLPWorldAreaData woldareadata;
    public List<WorldExplorPoint> explorPoints = new List<WorldExplorPoint>();

    void Awake()
    {

    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void Init()
    {
        woldareadata = PLPGameContainer.Instance.versionContainer.GetWorldAreaDataById(worldAreaId);

        for (int i = 0; i < transform.childCount; i++)
        {
            WorldExplorPoint tempexplor = transform.GetChild(i).GetComponent<WorldExplorPoint>();
            if (tempexplor == null)
            {
                continue;
            }

            if(!woldareadata.ExplorAreaList.Contains(tempexplor.explorId))
            {
                continue;
            }

            PLPExploAreaData expdata = PLPGameContainer.Instance.versionContainer.GetExplorAreaDataById( tempexplor.explorId);
            if( expdata == null)
            {
                continue;
            }

            tempexplor.worldAreaPoint = this;
            explorPoints.Add(tempexplor);
            tempexplor.explordata = expdata;
            tempexplor.explordata.WorldAreaData = woldareadata;
            tempexplor.gameObject.name = "explorId" + tempexplor.explordata.Id;
            WorldSceneManager.Instance.explorPoint.Add(tempexplor);
        }
    }
}
