/*
 * Extends PLPCameraControlS for the city and adds an assignable screenshot texture.
 */
using UnityEngine;

public class CityCameraController : PLPCameraControlS {

    public Texture screenShot;
   
}
