/*
 * World-scene camera controller that adds nothing to PLPCameraControlS.
 */
using UnityEngine;

public class WorldCameraController : PLPCameraControlS {


}
