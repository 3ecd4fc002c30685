// Stand-in for the Facebook plug-in component (not the real plug-in): no connection; the game only looks it up.
using UnityEngine;

public class FacebookPlugin : MonoBehaviour
{
}
