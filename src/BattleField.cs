/*
 * Owns the grid of BattleFieldFrag cells, found as children named field{x}_{y}, and answers
 * lookups by world position and by neighbour.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleField : MonoBehaviour {

	
	public BattleFieldFrag[,] field;
	Vector2 fieldSize;
	public int fieldX;
	public int fieldY;

	void Start()
	{
	}
	public void ClearData()
	{
		// Delegates to each cell, which destroys its occupants and ends its field skills.
		BattleFieldFrag[,] fields = this.field;
		int glx = fields.GetLength(0);
		int gly = fields.GetLength(1);
		for (int firx =0; firx < glx; firx++) {
			for(int firz =0; firz < gly; firz++) {
				BattleFieldFrag u = fields[firx,firz];
				if (u != null) { u.ClearData(); }
			}
		}
	}
	public void Init()
	{
		fieldSize = new Vector2(fieldX,fieldY);

		field = new BattleFieldFrag[fieldX,fieldY];

		bool haswalk = true;
		for(int firx =0; firx < fieldX; firx++)
		{
			for(int firy =0; firy < fieldY; firy++)
			{
				Transform gtemp = transform.FindChild("field"+firx+"_"+firy);
				// A missing child leaves that slot null.
				if (gtemp == null) { continue;}

				field[firx,firy] = gtemp.GetComponent<BattleFieldFrag>();
				field[firx,firy].Init(haswalk,gtemp.position,firx,firy);

			}
		}
	}
	public BattleFieldFrag GetPos(Vector3 pos)
	{
		// Dividing by the cell count and multiplying back cancels, so the index is the rounded
		// world offset from cell [0,0], clamped to the grid: with fieldX 8, an x offset of 3.4
		// gives 3, -2 gives 0 and 10 gives 7.
		float percentx =(pos.x-field[0,0].WorldPos.x)/fieldSize.x;
		float percenty =(pos.z- field[0,0].WorldPos.z)/fieldSize.y;
		
		percentx = Mathf.Clamp01(percentx);
		percenty = Mathf.Clamp01(percenty);
		
		int x = Mathf.RoundToInt(fieldX * percentx);
		int y = Mathf.RoundToInt(fieldY * percenty);
		
		x = Mathf.Clamp(x, 0, fieldX-1);
		y = Mathf.Clamp(y, 0, fieldY-1);
		
		return field[x,y];
	}

	public List<BattleFieldFrag> GetAroundNode(BattleFieldFrag node)
	{
		
		// Up to four edge neighbours; cells on the border get fewer.
		List<BattleFieldFrag> res = new List<BattleFieldFrag>();
		
		if (node.X-1 >= 0 &&  node.X-1<fieldX){ res.Add(field[node.X-1,node.Y]);}
		if (node.X+1 >= 0 &&  node.X+1<fieldX){ res.Add(field[node.X+1,node.Y]);}
		if (node.Y-1 >= 0 &&  node.Y-1<fieldY){ res.Add(field[node.X,node.Y-1]);}
		if (node.Y+1 >= 0 &&  node.Y+1<fieldY){ res.Add(field[node.X,node.Y+1]);}
		
		return res;
	}
	
	
}
