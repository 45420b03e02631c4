/*
 * Takes a city unit into an exploration area. On Start it registers with the city scene manager.
 * When a city unit touches it, it records the return point, builds the area map for explorId and
 * loads the exploration loader scene.
 */
using UnityEngine;

public class CityExplorTeleport : MonoBehaviour {

    public int explorId;
    public GameObject exitPoint;
	// Use this for initialization
	void Start () {
        // Registration is skipped when no city scene manager exists.
        if (CitySceneManager.Instance != null)
        {
            CitySceneManager.Instance.cityTeleports.Add(this);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.GetComponent<CityUnitController>() != null)
        {
            GotoExplorArea();
        }
    }

    private void GotoExplorArea()
    {
        PLPGameContainer.Instance.CityToExplorPoint = exitPoint.transform.position;
        PLPExploAreaData exploAreaData = PLPGameContainer.Instance.versionContainer.GetExplorAreaDataById(explorId);
        PLPGameContainer.Instance.CreateExplorAreaMap(exploAreaData);
        SceneLoader.LoadLevel("ExplorSceneLoader");
        SceneLoader.waitForComplet = true;
    }
}
