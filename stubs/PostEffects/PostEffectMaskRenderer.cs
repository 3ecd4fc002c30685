// Stand-in for the post-effect mask renderer component (not the real asset): nothing is drawn; the game only switches it.
using UnityEngine;

public class PostEffectMaskRenderer : MonoBehaviour
{
}
