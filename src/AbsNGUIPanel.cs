/*
 * Abstract base for Unity panels that subclasses show or hide through Display.
 */
using UnityEngine;

public abstract class AbsNGUIPanel : MonoBehaviour
{
    public static AbsNGUIPanel current;
    public virtual bool inScreen
    {
        // Uses activeSelf, so this stays true even when a parent object is inactive.
        get {return (gameObject.activeSelf);}
    }
    public abstract void Display(bool visible);
}
