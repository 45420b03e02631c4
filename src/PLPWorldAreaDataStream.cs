/*
 * Holds compact, integer-only layout records captured from scene Transforms, so they serialize as
 * plain numbers. plpf and plwf each round a Transform's position, rotation and scale to ints, each
 * at its own scale, and read flags from attached field components. plpt and plpw each hold a list
 * of these records alongside their other values.
 */
using System.Collections.Generic;
using UnityEngine;

public class plpt {
    public List<string> fn;
    public List<List<int>> le;
    public List<List<int>> bo;
    public int cpx;
    public int cpy;
    public int cpz;
    public int cax;
    public int cay;
    public int caz;
    public int tpx;
    public int tpy;
    public int tpz;
    public int tax;
    public int tay;
    public int taz;
    public List<List<int>> fps;
    public List<List<int>> fts;
    /// <summary>
    /// Per-object records, each built by the plpf constructor from one Transform.
    /// </summary>
    public List<plpf> fs = new List<plpf>();
}

public class plpf {
    public int n;
    public int x;
    public int y;
    public int z;
    public int ax;
    public int ay;
    public int az;
    public int sx;
    public int sy;
    public int sz;
    public int m;
    public int e;
    public int b;
    public int t; 
    public int r;
    public int p;
    public int s;
    public int w;
    public int f;
    public int c;
    public plpf(){}
    /// <summary>
    /// Position and Euler angles are rounded to whole units and scale is stored in hundredths; for
    /// example, a localScale x of 1.25 becomes sx 125.
    /// </summary>
    public plpf(Transform obj) {
        x = Mathf.RoundToInt(obj.position.x);
        y = Mathf.RoundToInt(obj.position.y);
        z = Mathf.RoundToInt(obj.position.z);
        ax = Mathf.RoundToInt(obj.eulerAngles.x);
        ay = Mathf.RoundToInt(obj.eulerAngles.y);
        az = Mathf.RoundToInt(obj.eulerAngles.z);
        sx = Mathf.RoundToInt(obj.localScale.x*100);
        sy = Mathf.RoundToInt(obj.localScale.y * 100);
        sz = Mathf.RoundToInt(obj.localScale.z * 100);
        var fz = obj.GetComponent<ExplorFieldFrag>();
        // Without ExplorFieldFrag all eight flags are -1; otherwise each is 1 or 0 from the
        // matching bool.
        if (fz == null) {
            m = e = b = t = r = p = s = w = -1;
        } else {
            if (fz.canMove) { m = 1; } else { m = 0; }
            if (fz.canEnmey) { e = 1; } else { e = 0; }
            if (fz.canBoss) { b = 1; } else { b = 0; }
            if (fz.canTrap) { t = 1; } else { t = 0; }
            if (fz.canRecover) { r = 1; } else { r = 0; }
            if (fz.canPick) { p = 1; } else { p = 0; }
            if (fz.isStair) { s = 1; } else { s = 0; }
            if (fz.isWater) { w = 1; } else { w = 0; }
        }
        // f and c are 1 when an ExplorFieldFloat or ExplorWallCollider is attached, and -1
        // otherwise.
        var fo = obj.GetComponent<ExplorFieldFloat>();
        if (fo == null) {
            f = -1;
        } else {
            f = 1;
        }
        var fp = obj.GetComponent<ExplorWallCollider>();
        if (fp == null) {
            c = -1;
        } else {
            c = 1;
        }
    }
}

public class plpw {
    public List<string> fn;
    public int x;
    public int z;
    public List<plwf> fs = new List<plwf>();
}

public class plwf{
    public int n;
    public int x;
    public int y;
    public int z;
    public int ax;
    public int ay;
    public int az;
    public int sx;
    public int sy;
    public int sz;
    public int a;
    public int e;
    public plwf(){}
    /// <summary>
    /// Unlike plpf, position and scale are both stored in tenths; for example, position x 3.14
    /// becomes 31 and scale 1.26 becomes 13.
    /// </summary>
    public plwf(Transform obj) {
        x = Mathf.RoundToInt(obj.position.x*10);
        y = Mathf.RoundToInt(obj.position.y*10);
        z = Mathf.RoundToInt(obj.position.z*10);
        ax = Mathf.RoundToInt(obj.eulerAngles.x);
        ay = Mathf.RoundToInt(obj.eulerAngles.y);
        az = Mathf.RoundToInt(obj.eulerAngles.z);
        sx = Mathf.RoundToInt(obj.localScale.x * 10);
        sy = Mathf.RoundToInt(obj.localScale.y * 10);
        sz = Mathf.RoundToInt(obj.localScale.z * 10);
        var fz = obj.GetComponent<WorldFieldFrag>();
        // Without WorldFieldFrag, a and e are -1; otherwise they copy its areaId and explorId.
        if (fz == null) {
            a = e = -1;
        } else {
            a = fz.areaId;
            e = fz.explorId;
        }
    }
}
