/*
 * Keeps one scene object as a shared parent for temporary objects. PutIn creates it on first use
 * and reparents an object under it, and Clear destroys every child while keeping the container.
 */
using UnityEngine;


/// <summary>
/// 游戏临时数据容器
/// </summary>
public class PLPTempContainer : MonoBehaviour
{
    /// <summary>
    /// 临时数据容器的实例
    /// </summary>
    public static PLPTempContainer Instance;

    void Awake()
    {
        Instance = this;
    }
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    public static void CreateInstance()
    {
        if (Instance != null)
            return;

        GameObject o = new GameObject();
        o.name = "PLPTempContainer";
        Instance = o.AddComponent<PLPTempContainer>();
    }
    public static void PutIn(GameObject o)
    {
        CreateInstance();
        o.transform.parent = Instance.transform;
    }

    public static void Clear()
    {
        CreateInstance();

        // Destroy is deferred to the end of the frame, so destroying children while enumerating
        // the transform does not disturb the loop.
        foreach (Transform t in Instance.transform)
        {
            Destroy(t.gameObject);
        }
    }
}
