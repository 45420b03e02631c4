/*
 * Empty subclass of PLPUnitAnimator that WorldUnitController adds to world units.
 */
using UnityEngine;

public class WorldUnitAnimator : PLPUnitAnimator
{

}
