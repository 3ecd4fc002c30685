/*
 * Declares an empty component that holds no data and runs nothing.
 */
using UnityEngine;

public class NetClaimLifeWrapper : MonoBehaviour
{

}
