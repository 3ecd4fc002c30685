using UnityEngine;

namespace Melmera
{
    public static class TransformExtensions
    {
        /// <summary>Puts the transform back at its parent's origin: no offset, no rotation, unit scale.</summary>
        public static void Reset(this Transform t)
        {
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
    }
}
