/*
 * Raw evolution table row; PLPEvolveData parses condition into pairs.
 */
using UnityEngine;

public class PLPEvolveDataEntity  
{
    public int Id;

    public int fromid;

    public int toid;
    
    public int needlevel;

    public string condition;

    public PLPEvolveDataEntity()
    { }


}
