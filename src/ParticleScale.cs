/*
 * Scales the lifetime, size and speed of all child particle systems by the object's x scale
 * relative to its scale at Start. Start records each system's starting values in lists indexed in
 * the same order as ps.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleScale : MonoBehaviour {
    public float particleSize;
    ParticleSystem[] ps;
    List<float> startLifetime=new List<float>();
    List<float> startSize=new List<float>();
    List<float> startSpeed = new List<float>();
    float size0;
	// Use this for initialization
	void Start () {
        size0 = transform.localScale.x;
        particleSize = 1f;
        ps = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem p in ps)
        {
            startLifetime.Add(p.startLifetime);
            startSize.Add(p.startSize);
            startSpeed.Add(p.startSpeed);
        }
	}
	
	// Update is called once per frame
	void Update () {
        // For example, x scale 1 at Start and 2 now doubles all three values.
        particleSize = transform.localScale.x / size0;
        for (int i = 0; i < ps.Length; i++)
        {
            if (ps[i] == null)
            {
                // Destroyed systems are skipped without removing them, so indices stay matched to
                // the lists.
                continue;
            }
            ps[i].startLifetime = startLifetime[i]*particleSize;
            ps[i].startSize = startSize[i]*particleSize;
            ps[i].startSpeed = startSpeed[i]*particleSize;
        }	
	}
}
