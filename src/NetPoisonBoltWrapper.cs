/*
 * An empty MonoBehaviour that declares no fields or methods.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class NetPoisonBoltWrapper : MonoBehaviour {
}
