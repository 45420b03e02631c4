/*
 * Plays the sound effect at path once, when the object starts.
 */
using UnityEngine;

public class FX_InitSound : MonoBehaviour {
    public string path;

    void Start()
    {
        SoundManager.Instance.PlaySE(path);
    }

}
