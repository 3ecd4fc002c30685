/*
 * Holds font settings in pairs for each UI text category: a Material array and a TextAsset array,
 * each set in the Inspector and sized four by default. The language subclasses inherit these
 * fields unchanged.
 */
using UnityEngine;


public class LanguageFonts : MonoBehaviour
{
    /// <summary>
    /// Each Material array pairs by index with the TextAsset array that follows it. The length four
    /// is only the field initializer; serialized Inspector data can give a different length.
    /// </summary>
    public Material[] descFontMaterial = new Material[4];
    public TextAsset[] descFontAsset = new TextAsset[4];
    public Material[] titleFontMaterial = new Material[4];
    public TextAsset[] titleFontAsset = new TextAsset[4];
    public Material[] popUpFontMaterial = new Material[4];
    public TextAsset[] popUpFontAsset = new TextAsset[4];
    public Material[] popUpTitleFontMaterial = new Material[4];
    public TextAsset[] popUpTitleFontAsset = new TextAsset[4];
    public Material[] achievFontMaterial = new Material[4];
    public TextAsset[] achievFontAsset = new TextAsset[4];
    public Material[] loadingFontMaterial = new Material[4];
    public TextAsset[] loadingFontAsset = new TextAsset[4];
    public Material[] feedbackFontMaterial = new Material[4];
    public TextAsset[] feedbackFontAsset = new TextAsset[4];
    public Material[] buttonFontMaterial = new Material[4];
    public TextAsset[] buttonFontAsset = new TextAsset[4];
}
