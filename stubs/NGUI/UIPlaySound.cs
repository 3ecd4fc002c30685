// Stand-in for NGUI's UIPlaySound, not the real one.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
    // Nothing is heard: audio is a plain holder.
    public void Play() { }
}
