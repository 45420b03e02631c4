/*
 * Opens the world-map travel prompt through the city manager whenever the player's unit enters
 * this object's trigger.
 */
using UnityEngine;

/// <summary>
/// 城市传送
/// </summary>
public class CityTeleport : MonoBehaviour
{

    void Start()
    {

    }


    void Update()
    {

    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<CityUnitController>() != null)
        {

            CitySceneManager.Instance.Teleport();
        }
    }




}
