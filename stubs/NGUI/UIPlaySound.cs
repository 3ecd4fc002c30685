// Stand-in for NGUI's UIPlaySound, not the real one.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
    public AudioClip audioClip;

    // Nothing is heard: audio is a plain holder.
    public void Play() { }
}
