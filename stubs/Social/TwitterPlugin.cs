// Stand-in for the Twitter plug-in component (not the real plug-in): no connection; the game only looks it up.
using UnityEngine;

public class TwitterPlugin : MonoBehaviour
{
}
