/*
 * Keeps a reference to itself in the instance field Instance, assigned in Awake; the static
 * CreateInstance and CreateExplorMap have empty bodies.
 */
using UnityEngine;

public class ExplorTeleportManager : MonoBehaviour
{
    public ExplorTeleportManager Instance;

    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }

    public static void CreateInstance()
    {

    }

    // Use this for initialization
    void Start()
    {
    }

    public static void CreateExplorMap()
    {
    }
}
