/*
 * Serializable copy of a hatch slot. Awake writes eight default ones, and they start empty.
 */
using System;
using UnityEngine;

public class PLPHatchSlotDataEntity
{
    public DateTime startTime;//开始孵化时间
    public DateTime endTime; //结束孵化时间

    public int petId; //宠物id
    public int petLv;
    public bool isEmpty = true;

    public PLPHatchSlotDataEntity()
    {
        
    }

    /// <summary>
    /// data must not be null, since every field is read from it.
    /// </summary>
    public PLPHatchSlotDataEntity(PLPHatchSlotData data)
    {
        startTime = data.startTime;
        endTime = data.endTime;
        petId = data.petId;
        petLv = data.petLv;
        isEmpty = data.isEmpty;
    }
}
