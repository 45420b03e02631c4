/*
 * Runtime state of one hatching slot, rebuilt from its stored entity field by field.
 */
using System;
using UnityEngine;

public class PLPHatchSlotData
{
    public DateTime startTime;//开始孵化时间
    public DateTime endTime; //结束孵化时间

    public int petId; //宠物id
    public int petLv;
    public bool isEmpty = true;

    public PLPHatchSlotData()
    {

    }

    public PLPHatchSlotData(PLPHatchSlotDataEntity data)
    {
        // A null entity gives an empty slot with default times and ids.
        if(data==null)
        {
            isEmpty = true;
            return;
        }

        startTime = data.startTime;
        endTime = data.endTime;
        petId = data.petId;
        petLv = data.petLv;
        isEmpty = data.isEmpty;
    }

}
