/*
 * Component with an explicit constructor; Start, Update and CalculateMap have empty bodies.
 */
using UnityEngine;

public class PLPExplorMapContainier : MonoBehaviour
{
    public PLPExplorMapContainier() { }

    void Start()
    {

    }

    void Update()
    {

    }

    public void CalculateMap()
    {
    }

}
