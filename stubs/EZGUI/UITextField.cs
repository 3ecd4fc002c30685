// Stand-in for EZGUI's UITextField, not the real one.
using UnityEngine;

public class UITextField : MonoBehaviour
{
}
